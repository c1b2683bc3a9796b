using UnityEngine;

using System;

namespace Evlelia
{
    //-------------------------------------------------------------
    /// <summary>
    /// Notify events when a button is tapped to NGUI.
    /// </summary>
    public class UIButtonListener : Task 
    {
        /// <summary>
        /// Clicked.
        /// </summary>
        private bool f_clicked = false;

        /// <summary>
        /// Double clicked.
        /// </summary>
        private bool f_doubleClicked = false;

        /// <summary>
        /// Pressed.
        /// </summary>
        private bool f_pressed = false;

        /// <summary>
        /// Released.
        /// </summary>
        private bool f_released = false;

        /// <summary>
        /// Repeated.
        /// </summary>
        private bool f_repeated = false;

        /// <summary>
        /// Repeat counter.
        /// </summary>
        private int f_repeatCounter = 0;

        /// <summary>
        /// Was the decision.
        /// </summary>
        private bool f_decided = false;

        //-------------------------------------------
        /// <summary>
        /// Name of the sound at the time of the click.
        /// </summary>
        private string f_clickedSound = string.Empty;

        /// <summary>
        /// Name of the sound when you click twice.
        /// </summary>
        private string f_doubleClickedSound = string.Empty;

        /// <summary>
        /// Name of the sound at the time of pressing.
        /// </summary>
        private string f_pressedSound = string.Empty;

        /// <summary>
        /// Name of the sound when released.
        /// </summary>
        private string f_releasedSound = string.Empty;

        /// <summary>
        /// Name of the sound in the case of successive touch.
        /// </summary>
        private string f_repeatedSound = string.Empty;


        //-------------------------------------------------------------
        /// <summary>
		/// Initializes a new instance of the class.
        /// </summary>
        public UIButtonListener() : base() { }


        //-------------------------------------------------------------
        /// <summary>
        /// Reset.
        /// </summary>
        public void Reset()
        {
            f_clicked = false;
            f_doubleClicked = false;
            f_pressed = false;
            f_released = false;
            f_repeated = false;
            f_decided = false;
            f_repeatCounter = 0;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Update listener.
        /// </summary>
        public void UpdateListener()
        {
            // one-shot event
            f_clicked = false;
            f_doubleClicked = false;

            // A release seen since the last update ends the press, so a press and release in the
            // same frame never starts repeating.
            if (f_released)
            {
                f_pressed = false;
                f_repeated = false;
                f_repeatCounter = 0;
            }

            if (f_pressed)
            {
                ++f_repeatCounter;

                // Repeat turns on only after the press has been held for BUTTON_REPEAT_FRAME
                // updates, and the repeat sound then plays on every update after that.
                if (f_repeatCounter < SystemWork.BUTTON_REPEAT_FRAME)
                {
                    f_repeated = false;
                }
                else
                {
                    f_repeated = true;

                    if (f_repeatedSound != null &&
                        f_repeatedSound != string.Empty)
                    {
                        soundPlayer.PlaySeOneShot(f_repeatedSound);
                    }
                }
            }

            // Cleared last, so IsReleased stays true for a whole frame after the release.
            f_released = false;
        }

        #region Event

        //-------------------------------------------------------------
        public void OnClick()
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            // A disabled BoxCollider suppresses the flag and the sound; GetComponent is not
            // null-checked, so the component must be present.
            if (boxCollider.enabled)
            {
                f_clicked = true;

                if (f_clickedSound != null &&
                    f_clickedSound != string.Empty)
                {
                    soundPlayer.PlaySeOneShot(f_clickedSound);
                }
            }
        }

        //-------------------------------------------------------------
        public void OnPress()
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            // A second OnPress while held, or any press on a disabled collider, is handled as a
            // release.
            if (f_pressed || !boxCollider.enabled)
            {
                OnRelease();
            }
            else
            {
                // Sound of trigger the first time.
                if (f_pressedSound != null &&
                    f_pressedSound != string.Empty)
                {
                    soundPlayer.PlaySeOneShot(f_pressedSound);
                }

                if (f_repeatedSound != null &&
                    f_repeatedSound != string.Empty)
                {
                    soundPlayer.PlaySeOneShot(f_repeatedSound);
                }

                f_repeatCounter = 0;

                // Repeated is set on the first press, so IsRepeated is true for the first frame;
                // the next update sets it to false until the threshold is reached.
                f_repeated = true;
                f_pressed = true;
            }
        }

        //-------------------------------------------------------------
        public void OnRelease()
        {
            if (f_releasedSound != null &&
                f_releasedSound != string.Empty)
            {
                soundPlayer.PlaySeOneShot(f_releasedSound);
            }

            f_released = true;
        }

        //-------------------------------------------------------------
        public void OnDoubleClick()
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            if (boxCollider.enabled)
            {
                if (f_doubleClickedSound != null &&
                    f_doubleClickedSound != string.Empty)
                {
                    soundPlayer.PlaySeOneShot(f_doubleClickedSound);
                }

                f_doubleClicked = true;
            }
        }
        #endregion

        //-------------------------------------------------------------
        public bool IsClicked()
        {
            return f_clicked;
        }

        //-------------------------------------------------------------
        public bool IsPressed()
        {
            return f_pressed;
        }

        //-------------------------------------------------------------
        public bool IsReleased()
        {
            return f_released;
        }

        //-------------------------------------------------------------
        public bool IsDoubleClicked()
        {
            return f_doubleClicked;
        }

        //-------------------------------------------------------------
        public bool IsRepeated()
        {
            return f_repeated;
        }

        #region Sound settings
        //-------------------------------------------------------------
        /// <summary>
        /// Sets the sound at the time of the click.
        /// </summary>
        public void SetClickedSound(string soundName)
        {
            f_clickedSound = soundName;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Sets the sound at the time of pressing.
        /// </summary>
        public void SetPressedSound(string soundName)
        {
            f_pressedSound = soundName;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Sets the sound at the time of release.
        /// </summary>
        public void SetReleasedSound(string soundName)
        {
            f_releasedSound = soundName;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Sets the sound when you click twice.
        /// </summary>
        public void SetDoubleClickedSound(string soundName)
        {
            f_doubleClickedSound = soundName;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Sets the sound at the time of the successive touch.
        /// </summary>
        public void SetRepeatedSound(string soundName)
        {
            f_repeatedSound = soundName;
        }
        #endregion
    }
}
