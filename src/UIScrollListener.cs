using UnityEngine;


namespace Evlelia
{
    //-------------------------------------------------------------
    /// <summary>
    /// Notify events by NGUI operation ScrollView.
    /// </summary>
    public class UIScrollListener : Task
    {
        /// <summary>
        /// Are pressed.
        /// </summary>
        private bool f_pressed = false;


        //-------------------------------------------------------------
        /// <summary>
		/// Initializes a new instance of the class.
        /// </summary>
        public UIScrollListener() : base() { }

        //-------------------------------------------------------------
        private void OnPress(bool pressed)
        {
            // A press on an inactive or disabled object always clears the flag, so a stale true
            // cannot survive deactivation.
            if (enabled &&
                NGUITools.GetActive(gameObject))
            {
                f_pressed = pressed;
            }
            else
            {
                f_pressed = false;
            }
        }

        //-------------------------------------------------------------
        public bool IsPressed()
        {
            return f_pressed;
        }
    }
}
