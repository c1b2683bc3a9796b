using UnityEngine;


namespace Evlelia
{
    //-------------------------------------------------------------
    /// <summary>
    /// Notify events by NGUI operation Slider.
    /// </summary>
    public class UISliderListener : Task
    {
        /// <summary>
        /// Changed.
        /// </summary>
        private bool f_changed = false;

        /// <summary>
        /// Slider value.
        /// </summary>
        private float f_sliderVolme = 1.0f;


        //-------------------------------------------------------------
        /// <summary>
		/// Initializes a new instance of the class.
        /// </summary>
        public UISliderListener() : base() { }


        //-------------------------------------------------------------
        /// <summary>
        /// Update.
        /// </summary>
        protected void Update()
        {
            // The change flag lasts one frame; slider events that arrive after this Update in the
            // same frame stay visible until the next frame.
            f_changed = false;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Is changed.
        /// </summary>
        public bool IsVolumeChanged()
        {
            return f_changed;
        }

        //------------------------------------
        /// <summary>
        /// Event when the slider value is changed.
        /// </summary>
        /// <param name="volume">Slider value.</param>
        public void OnSliderChange( float volume)
        {
            f_changed = true;
            // The value is stored as given, with no range check; it starts at 1.0 before any
            // change.
            f_sliderVolme = volume;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Gets the slider value.
        /// </summary>
        public float GetSliderVolume()
        {
            return f_sliderVolme;
        }
    }
}
