/*
 * Holds five independent string values as plain auto-properties, with no validation or behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary
{
    public class PopUpString
    {
        /// <summary>
        /// Each property starts as null and accepts any value, including null or empty, unchanged.
        /// </summary>
        public string M_Del
        {
            get; set;
        }
        public string M_Favo
        {
            get; set;
        }
        public string M_Other
        {
            get; set;
        }
        public string M_Wait
        {
            get; set;
        }

        public string M_Camera
        {
            get; set;
        }
    }
}
