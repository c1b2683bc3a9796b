using UnityEngine;

using System.Collections.Generic;

namespace Evlelia
{
    /// <summary>
    /// Collision, collider list display class.
    /// </summary>
    public class HitObjectList : MonoBehaviour
    {
        public enum HitStatus
        {
            /// <summary>
            /// The numeric order of these values is what the status comparisons in the lookups rely
            /// on.
            /// </summary>
            Begin = 0,              // This frame.
            All,                    // Also the past.
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Collision information class.
        /// </summary>
        public class ColliderInfo
        {
            public Collision collision = null;
            public Collider collider = null;
            public GameObject prefab = null;
            public string name = null;
            public HitStatus status = HitStatus.Begin;
        }

        /// <summary>
        /// Collision information list.
        /// </summary>
        List<ColliderInfo> f_colliders = new List<ColliderInfo>();

        /// <summary>
        /// Trigger information list.
        /// </summary>
        List<ColliderInfo> f_triggers = new List<ColliderInfo>();    


        //-----------------------------------------
        /// <summary>
		/// Called when the script instance is being loaded.
		/// </summary>
        protected void Awake()
        {
        }

        //-----------------------------------------
        /// <summary>
        /// Called after the entire Update function is called.
        /// </summary>
        protected void LateUpdate()
        {
            // A destroyed GameObject compares equal to null in Unity, so entries whose object is
            // gone are cleared here without an Exit callback.
            for (int i = 0; i < f_colliders.Count; i++)
            {
                if (f_colliders[i].prefab == null)
                {
                    f_colliders[i] = null;
                }
            }
            // Removal happens after the loop so that the indices stay valid while entries are
            // being nulled.
            f_colliders.RemoveAll(e => e == null);

            for (int i = 0; i < f_triggers.Count; i++)
            {
                if (f_triggers[i].prefab == null)
                {
                    f_triggers[i] = null;
                }
            }
            f_triggers.RemoveAll(e => e == null);
        }

        //-----------------------------------------
        /// <summary>
        /// Clears the collision list.
        /// </summary>
        public void ClearCollidersList()
        {
            f_colliders.Clear();
        }

        //-----------------------------------------
        /// <summary>
        /// Clears the trigger list.
        /// </summary>
        public void ClearTriggersList()
        {
            f_triggers.Clear();
        }

        //-----------------------------------------
        /// <summary>
        /// Called when the game object enters the collider.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnCollisionEnter(Collision other)
        {
            ColliderInfo colliderInfo = new ColliderInfo();
            colliderInfo.collision = other;
            colliderInfo.collider = other.collider;
            colliderInfo.prefab = other.gameObject;
            colliderInfo.name = other.gameObject.name;
            colliderInfo.status = HitStatus.Begin;
            // Nulls are cleared before adding; the same object entering again gets a second entry
            // rather than replacing the first.
            f_colliders.RemoveAll(e => e == null);
            f_colliders.Add(colliderInfo);
        }

        //-----------------------------------------
        /// <summary>
        /// Called when the game object stays within the collider.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnCollisionStay(Collision other)
        {
            // Only the first entry for the object moves to All; any later duplicates stay Begin.
            foreach(ColliderInfo colliderInfo in f_colliders)
            {
                if (colliderInfo.prefab == other.gameObject)
                {
                    // From the second physics contact onward the entry counts as a past hit and no
                    // longer matches a Begin query.
                    colliderInfo.status = HitStatus.All;
                    colliderInfo.collision = other;
                    colliderInfo.collider = other.collider;
                    break;
                }
            }
        }

        //-----------------------------------------
        /// <summary>
        /// Called when the game object exits the collider.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnCollisionExit(Collision other)
        {
            foreach(ColliderInfo colliderInfo in f_colliders)
            {
                if (colliderInfo.prefab == other.gameObject)
                {
                    // The loop stops straight after Remove, which is what keeps the enumerator
                    // from throwing on the changed list.
                    f_colliders.Remove(colliderInfo);
                    break;
                }
            }
            f_colliders.RemoveAll(e => e == null);
        }

        //-----------------------------------------
        /// <summary>
        /// Called when the game object enters the trigger.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnTriggerEnter(Collider other)
        {
            ColliderInfo colliderInfo = new ColliderInfo();
            colliderInfo.collider = other;
            colliderInfo.collision = null;
            colliderInfo.prefab = other.gameObject;
            colliderInfo.name = other.gameObject.name;
            colliderInfo.status = HitStatus.Begin;
            f_triggers.RemoveAll(e => e == null);
            f_triggers.Add(colliderInfo);
        }

        //-----------------------------------------
        /// <summary>
        /// Called when the game object stays within the trigger.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnTriggerStay(Collider other)
        {
            foreach(ColliderInfo colliderInfo in f_triggers)
            {
                // Triggers also match on the current name, so an object renamed while inside the
                // trigger is never updated or removed here.
                if ((colliderInfo.prefab == other.gameObject) &&
                    (colliderInfo.name == other.gameObject.name))
                {
                    colliderInfo.status = HitStatus.All;
                    colliderInfo.collider = other;
                    break;
                }
            }
        }

        //-----------------------------------------
        /// <summary>
        /// Called when the game object exits the trigger.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnTriggerExit(Collider other)
        {
            foreach(ColliderInfo colliderInfo in f_triggers)
            {
                if ((colliderInfo.prefab == other.gameObject) &&
                    (colliderInfo.name == other.gameObject.name))
                {
                    // Only the first matching entry is removed; duplicates from repeated entries
                    // remain until a later Exit or LateUpdate.
                    f_triggers.Remove(colliderInfo);
                    break;
                }
            }
            f_triggers.RemoveAll(e => e == null);
        }

        //-----------------------------------------
        /// <summary>
        /// Gets the hit prefab.
        /// </summary>
        /// <returns>The hit prefab.</returns>
        /// <param name="prefabName">Prefab name.</param>
        /// <param name="status">Status.</param>
        public GameObject GetHitPrefab(string prefabName, HitStatus status = HitStatus.All)
        {
            foreach(ColliderInfo colliderInfo in f_colliders)
            {
                // Begin is ordered below All, so a Begin query returns only entries from this
                // frame, while All returns any entry. Colliders are searched before triggers.
                if ((colliderInfo.name == prefabName) &&
                    (colliderInfo.status <= status))
                {
                    return colliderInfo.prefab;
                }
            }

            foreach(ColliderInfo colliderInfo in f_triggers)
            {
                if ((colliderInfo.name == prefabName) &&
                    (colliderInfo.status <= status))
                {
                    return colliderInfo.prefab;
                }
            }
            return null;
        }

        //-----------------------------------------
        /// <summary>
        /// Gets the hit collision.
        /// </summary>
        /// <returns>The hit collision.</returns>
        /// <param name="prefabName">Prefab name.</param>
        /// <param name="status">Status.</param>
        public Collision GetHitCollision(string prefabName, HitStatus status = HitStatus.All)
        {
            foreach(ColliderInfo colliderInfo in f_colliders)
            {
                if ((colliderInfo.name == prefabName) &&
                    (colliderInfo.status <= status))
                {
                    // The first match by name wins when several objects share a name.
                    return colliderInfo.collision;
                }
            }
            return null;
        }

        //-----------------------------------------
        /// <summary>
        /// Gets the hit collisions.
        /// </summary>
        /// <returns>The hit collisions.</returns>
        public List<ColliderInfo> GetHitCollisions()
        {
            // The live list is returned, not a copy; changing it changes the tracked state.
            return f_colliders;
        }

        //-----------------------------------------
        /// <summary>
        /// Gets the hit trigger.
        /// </summary>
        /// <returns>The hit trigger.</returns>
        /// <param name="prefabName">Prefab name.</param>
        /// <param name="status">Status.</param>
        public Collider GetHitTrigger(string prefabName, HitStatus status = HitStatus.All)
        {
            foreach(ColliderInfo colliderInfo in f_triggers)
            {
                // Trigger entries whose collider has been destroyed are skipped.
                if (colliderInfo.name == prefabName &&
                    colliderInfo.status <= status && 
                    colliderInfo.collider != null)
                {
                    return colliderInfo.collider;
                }
            }
            return null;
        }

        //-----------------------------------------
        /// <summary>
        /// Gets the hit trigger collider info.
        /// </summary>
        /// <returns>The hit trigger collider info.</returns>
        /// <param name="prefabName">Prefab name.</param>
        /// <param name="status">Status.</param>
        public ColliderInfo GetHitTriggerColliderInfo(string prefabName, HitStatus status = HitStatus.All)
        {
            foreach(ColliderInfo colliderInfo in f_triggers)
            {
                if (colliderInfo.name == prefabName &&
                    colliderInfo.status <= status && 
                    colliderInfo.collider != null)
                {
                    return colliderInfo;
                }
            }
            return null;
        }

        //-----------------------------------------
        /// <summary>
        /// Gets the hit triggers.
        /// </summary>
        /// <returns>The hit triggers.</returns>
        public List<ColliderInfo> GetHitTriggers()
        {
            return f_triggers;
        }
    }
}
