/*
 * Relays tween progress on this game object to one owner: either a MenuSprite with its object
 * info, or a Model, depending on which Initialized overload ran. If both were given, the menu
 * sprite is checked first and wins. The tween start, update and complete callbacks all go through
 * UpdateTweenEvent. It reads the current local transform, color or alpha and sets or clears that
 * channel's moving flag. It then forwards the value to the owner's matching Started, Updated or
 * Completed handler. Callers can poll each channel through Start, Cancel and IsFinished, and the
 * color and alpha update callbacks write the tweened value into the owner before reporting it.
 */
using UnityEngine;


namespace Evlelia
{
    //-------------------------------------------------------------
    /// <summary>
    /// Notify events at the time of the NGUI TweenPlay operation.
    /// </summary>
    public class UITweenListener : Task 
    {
        /// <summary>
        /// NGUI sprite that corresponds.
        /// </summary>
        private MenuSprite f_menuSprite = null;

        /// <summary>
        /// MenuSprite object information.
        /// </summary>
        private MenuSprite.ObjectInfo f_menuObjectInfo = null;

        /// <summary>
        /// Model that corresponds, if it is a match for the model.
        /// </summary>
        private Model f_model = null;
        
        /// <summary>
        /// Move flag of Position.
        /// </summary>
        private bool f_positionMoved = false;

        /// <summary>
        /// Move flag of Rotation.
        /// </summary>
        private bool f_rotationMoved = false;

        /// <summary>
        /// Move flag of Scale.
        /// </summary>
        private bool f_scaleMoved = false;

        /// <summary>
        /// Move flag of Color.
        /// </summary>
        private bool f_colorMoved = false;

        /// <summary>
        /// Move flag of Alpha.
        /// </summary>
        private bool f_alphaMoved = false;

        /// <summary>
        /// Color property name.
        /// </summary>
        private string f_colorPropertyName = string.Empty;


        //-------------------------------------------------------------
        /// <summary>
		/// Initializes a new instance of the class.
        /// </summary>
        public UITweenListener() : base() { }


        //-------------------------------------------------------------
        /// <summary>
        /// Update.
        /// </summary>
        protected void Update()
        {
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Initializes the listener for a menu sprite.
        /// </summary>
        /// <param name="menuSprite">NGUI sprite that corresponds.</param>
        /// <param name="objectInfo">MenuSprite object information.</param>
        public void Initialized(MenuSprite menuSprite, MenuSprite.ObjectInfo objectInfo)
        {
            // Once f_menuSprite is non-null it takes precedence in every dispatch, even if a model
            // was also initialized. The object info stored here is what the move callbacks
            // receive, while SetColor, GetColor, SetAlpha and GetAlpha look up object info from
            // gameObject on each call instead.
            f_menuSprite = menuSprite;
            f_menuObjectInfo = objectInfo;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Initializes the listener for a model.
        /// </summary>
        /// <param name="model">Model that corresponds.</param>
        public void Initialized(Model model)
        {
            // The model is used only while no menu sprite is set, and it identifies this object by
            // the game object name rather than by an object info.
            f_model = model;
        }

        #region Event
        //-------------------------------------------------------------
        public virtual void OnTweenEventStart(MoveEventType moveEventType)
        {
            // Passing completed as false makes the channel's flag true, the same state StartTween*
            // sets.
            UpdateTweenEvent(MoveEventState.Start, moveEventType, false);
        }

        //-------------------------------------------------------------
        public virtual void OnTweenEventUpdate(MoveEventType moveEventType)
        {
            UpdateTweenEvent(MoveEventState.Update, moveEventType, false);
        }

        //-------------------------------------------------------------
        public void OnTweenEventComplete(MoveEventType moveEventType)
        {
            // Passing completed as true clears the channel's flag, so the matching
            // IsFinishedTween* returns true afterwards.
            UpdateTweenEvent(MoveEventState.Complete, moveEventType, true);
        }

        //-------------------------------------------------------------
        private void UpdateTweenEvent(MoveEventState moveEventState, MoveEventType moveEventType, bool completed)
        {
            // Each case repeats one shape: update the flag, read the current value, then call the
            // owner's handler for the given state. A type with no case here changes nothing.
            switch (moveEventType)
            {
                case MoveEventType.Position:
                    // The flag is updated before the owner check, so it still tracks Start and
                    // Complete even when no owner was initialized.
                    f_positionMoved = !completed;

                    // Reports the position relative to the parent, taken after the tween has moved
                    // the transform for this event.
                    Vector3 position = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

                    // If neither owner is set, only the flag above changes for this event.
                    if (f_menuSprite != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                // Uses the object info given to Initialized, not one looked up
                                // from gameObject.
                                f_menuSprite.OnPositionMoveStarted(f_menuObjectInfo, position);
                                break;
                            case MoveEventState.Update:
                                f_menuSprite.OnPositionMoveUpdated(f_menuObjectInfo, position);
                                break;
                            case MoveEventState.Complete:
                                f_menuSprite.OnPositionMoveCompleted(f_menuObjectInfo, position);
                                break;
                        }
                    }
                    else if (f_model != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                // name is this game object's name, which the model receives as its
                                // key for the moved object.
                                f_model.OnPositionMoveStarted(name, position);
                                break;
                            case MoveEventState.Update:
                                f_model.OnPositionMoveUpdated(name, position);
                                break;
                            case MoveEventState.Complete:
                                f_model.OnPositionMoveCompleted(name, position);
                                break;
                        }
                    }
                    break;

                case MoveEventType.Rotation:
                    f_rotationMoved = !completed;

                    // Local Euler angles in degrees, relative to the parent.
                    Vector3 rotation = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);

                    if (f_menuSprite != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                // Same object info as the position case, so the menu sprite
                                // receives one identity across all channels.
                                f_menuSprite.OnRotationMoveStarted(f_menuObjectInfo, rotation);
                                break;
                            case MoveEventState.Update:
                                f_menuSprite.OnRotationMoveUpdated(f_menuObjectInfo, rotation);
                                break;
                            case MoveEventState.Complete:
                                f_menuSprite.OnRotationMoveCompleted(f_menuObjectInfo, rotation);
                                break;
                        }
                    }
                    else if (f_model != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                f_model.OnRotationMoveStarted(name, rotation);
                                break;
                            case MoveEventState.Update:
                                f_model.OnRotationMoveUpdated(name, rotation);
                                break;
                            case MoveEventState.Complete:
                                f_model.OnRotationMoveCompleted(name, rotation);
                                break;
                        }
                    }
                    break;

                case MoveEventType.Scale:
                    f_scaleMoved = !completed;

                    // Local scale, relative to the parent.
                    Vector3 scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

                    if (f_menuSprite != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                // All three states report the scale as it stands when the event
                                // fires, so Start reports the value before any tween step has been
                                // applied.
                                f_menuSprite.OnScaleMoveStarted(f_menuObjectInfo, scale);
                                break;
                            case MoveEventState.Update:
                                f_menuSprite.OnScaleMoveUpdated(f_menuObjectInfo, scale);
                                break;
                            case MoveEventState.Complete:
                                f_menuSprite.OnScaleMoveCompleted(f_menuObjectInfo, scale);
                                break;
                        }
                    }
                    else if (f_model != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                f_model.OnScaleMoveStarted(name, scale);
                                break;
                            case MoveEventState.Update:
                                f_model.OnScaleMoveUpdated(name, scale);
                                break;
                            case MoveEventState.Complete:
                                f_model.OnScaleMoveCompleted(name, scale);
                                break;
                        }
                    }
                    break;

                case MoveEventType.Color:
                    // The color is read back from the owner, not taken from the tween. After
                    // OnTweenColorEventUpdate it reflects the value just written by SetColor, and
                    // with no owner it is Color.white.
                    Color color = GetColor();

                    // Unlike the transform cases, the flag is set after the read. This order does
                    // not change the result because GetColor does not look at the flag.
                    f_colorMoved = !completed;
                    if (f_menuSprite != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                f_menuSprite.OnColorMoveStarted(f_menuObjectInfo, color);
                                break;
                            case MoveEventState.Update:
                                f_menuSprite.OnColorMoveUpdated(f_menuObjectInfo, color);
                                break;
                            case MoveEventState.Complete:
                                f_menuSprite.OnColorMoveCompleted(f_menuObjectInfo, color);
                                break;
                        }
                    }
                    else if (f_model != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                f_model.OnColorMoveStarted(name, color);
                                break;
                            case MoveEventState.Update:
                                f_model.OnColorMoveUpdated(name, color);
                                break;
                            case MoveEventState.Complete:
                                f_model.OnColorMoveCompleted(name, color);
                                break;
                        }
                    }
                    break;

                case MoveEventType.Alpha:
                    // The value is read from the owner. With no owner it is the fallback from
                    // GetAlpha.
                    float alpha = GetAlpha();

                    f_alphaMoved = !completed;
                    if (f_menuSprite != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                f_menuSprite.OnAlphaMoveStarted(f_menuObjectInfo, alpha);
                                break;
                            case MoveEventState.Update:
                                f_menuSprite.OnAlphaMoveUpdated(f_menuObjectInfo, alpha);
                                break;
                            case MoveEventState.Complete:
                                f_menuSprite.OnAlphaMoveCompleted(f_menuObjectInfo, alpha);
                                break;
                        }
                    }
                    else if (f_model != null)
                    {
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                f_model.OnAlphaMoveStarted(name, alpha);
                                break;
                            case MoveEventState.Update:
                                f_model.OnAlphaMoveUpdated(name, alpha);
                                break;
                            case MoveEventState.Complete:
                                f_model.OnAlphaMoveCompleted(name, alpha);
                                break;
                        }
                    }
                    break;
            }
        }

        //------------------------------------
        /// <summary>
        /// Event at the time of color update.
        /// </summary>
        /// <param name="value">Color.</param>
        public void OnTweenColorEventUpdate(Color value)
        {
            // The write must come before the update event, because UpdateTweenEvent reads the
            // color back from the owner. Swapping the two lines would report the color from before
            // this step.
            SetColor(value);
            // This goes through the virtual OnTweenEventUpdate, so an override in a subclass also
            // sees color updates.
            OnTweenEventUpdate(MoveEventType.Color);
        }

        //------------------------------------
        /// <summary>
        /// Event at the time of alpha update.
        /// </summary>
        /// <param name="value">Alpha.</param>
        public void OnTweenAlphaEventUpdate(float value)
        {
            // As with color, the alpha is stored first so that the read inside UpdateTweenEvent
            // returns this new value.
            SetAlpha(value);
            OnTweenEventUpdate(MoveEventType.Alpha);
        }



        #endregion

        #region Position
        //------------------------------------
        public void StartTweenPosition()
        {
            // Marks the position channel as moving before any tween event arrives. Only a Complete
            // event or CancelTweenPosition clears it.
            f_positionMoved = true;
        }

        //------------------------------------
        public void CancelTweenPosition()
        {
            // Clears only the flag and does not stop any tween. A later Update or Start event for
            // position sets the flag back to true.
            f_positionMoved = false;
        }

        //------------------------------------
        public bool IsFinishedTweenPosition()
        {
            // Returns true before any start, after a Complete event and after a cancel.
            return !f_positionMoved;
        }
        #endregion

        #region Rotation
        //------------------------------------
        public void StartTweenRotation()
        {
            // Same rule as position: stays set until a rotation Complete event or
            // CancelTweenRotation.
            f_rotationMoved = true;
        }

        //------------------------------------
        public void CancelTweenRotation()
        {
            // An Update event from a still-running rotation tween sets the flag back to true after
            // this.
            f_rotationMoved = false;
        }

        //------------------------------------
        public bool IsFinishedTweenRotation()
        {
            return !f_rotationMoved;
        }
        #endregion

        #region Scale
        //------------------------------------
        public void StartTweenScale()
        {
            // Stays set until a scale Complete event or CancelTweenScale.
            f_scaleMoved = true;
        }

        //------------------------------------
        public void CancelTweenScale()
        {
            f_scaleMoved = false;
        }

        //------------------------------------
        public bool IsFinishedTweenScale()
        {
            return !f_scaleMoved;
        }
        #endregion

        #region Color
        //------------------------------------
        public void StartTweenColor()
        {
            // Stays set until a color Complete event or CancelTweenColor.
            f_colorMoved = true;
        }

        //------------------------------------
        public void CancelTweenColor()
        {
            f_colorMoved = false;
        }

        //------------------------------------
        public bool IsFinishedTweenColor()
        {
            return !f_colorMoved;
        }

        //------------------------------------
        /// <summary>
        /// Sets the name of the color property.
        /// </summary>
        /// <param name="colorPropertyName">Color property name.</param>
        public void SetColorPropertyName(string colorPropertyName)
        {
            // The name is passed only to the model's color and alpha calls. The menu sprite path
            // ignores it, and it is empty until set.
            f_colorPropertyName = colorPropertyName;
        }

        //------------------------------------
        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="color">Color.</param>
        private void SetColor(Color color)
        {
            if (f_menuSprite != null)
            {
                // Object info is looked up from this game object on each call rather than taken
                // from f_menuObjectInfo.
                f_menuSprite.SetColor(f_menuSprite.GetObjectInfo(gameObject), color);
            }
            else if (f_model != null)
            {
                // The model receives the property name set through SetColorPropertyName, which is
                // empty if that was never called.
                f_model.SetPrefabColor(f_model.GetObjectInfo(gameObject), color, f_colorPropertyName);
            }
        }

        //------------------------------------
        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>The color.</returns>
        private Color GetColor()
        {
            if (f_menuSprite != null)
            {
                // Same lookup by game object as SetColor, so reads and writes address the same
                // object info.
                return f_menuSprite.GetColor(f_menuSprite.GetObjectInfo(gameObject));
            }
            else if (f_model != null)
            {
                return f_model.GetPrefabColor(f_model.GetObjectInfo(gameObject), f_colorPropertyName);
            }
            // Returned only when neither owner is set.
            return Color.white;
        }
        #endregion

        #region Alpha
        //------------------------------------
        public void StartTweenAlpha()
        {
            // Stays set until an alpha Complete event or CancelTweenAlpha.
            f_alphaMoved = true;
        }

        //------------------------------------
        public void CancelTweenAlpha()
        {
            // Like the other cancels, an Update or Start event for alpha sets the flag back to
            // true.
            f_alphaMoved = false;
        }

        //------------------------------------
        public bool IsFinishedTweenAlpha()
        {
            return !f_alphaMoved;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Sets the alpha.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        private void SetAlpha(float alpha)
        {
            if (f_menuSprite != null)
            {
                f_menuSprite.SetAlpha(f_menuSprite.GetObjectInfo(gameObject), alpha);
            }
            else if (f_model != null)
            {
                // Alpha for a model is also tied to the color property name, so the same property
                // is used for color and alpha.
                f_model.SetPrefabAlpha(f_model.GetObjectInfo(gameObject), alpha, f_colorPropertyName);
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Gets the alpha.
        /// </summary>
        /// <returns>The alpha.</returns>
        private float GetAlpha()
        {
            if (f_menuSprite != null)
            {
                return f_menuSprite.GetAlpha(f_menuSprite.GetObjectInfo(gameObject));
            }
            else if (f_model != null)
            {
                return f_model.GetPrefabAlpha(f_model.GetObjectInfo(gameObject), f_colorPropertyName);
            }
            // The fallback 255.0f is returned only when neither a menu sprite nor a model has been
            // initialized.
            return 255.0f;
        }
        #endregion
    }
}
