/*
 * Records a resolution label and an HD flag from the screen size in Awake. DeviceInfo formats
 * these with the current width and height.
 */
using NativeExtensions.Core;
using UnityEngine;

namespace EnemyBehaviors
{
    internal partial class ScreenInfo : Singleton<ScreenInfo>
    {
        #region Fields

        private string m_sDeviceName;

        public bool IsHD = false;

        public int MaxWidthForSettingHD = 480;

        #endregion Fields

        #region Methods

        private void Awake()
        {
            m_sDeviceName = GetAspectResolution(Screen.width, Screen.height);
            // Compares height, not width. For example, with 1280x720, 720 > 480 sets IsHD, shown
            // as "+".
            IsHD = Screen.height > MaxWidthForSettingHD;
        }

        #endregion Methods

        #region Properties

        public string DeviceInfo
        {
            get
            {
                return string.Format("{0} [{1}x{2}],HD:{3}", m_sDeviceName, Screen.width, Screen.height, IsHD ? "+" : "-");
            }
        }

        #endregion Properties
    }
}
