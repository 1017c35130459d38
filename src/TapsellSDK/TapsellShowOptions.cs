/*
 * Display settings for showing an ad, plus static rotation-mode codes numbered 1 to 5.
 */
namespace TapsellSDK
{
    public class TapsellShowOptions
    {
        public static int ROTATION_LOCKED_PORTRAIT = 1;
        public static int ROTATION_LOCKED_LANDSCAPE = 2;
        public static int ROTATION_UNLOCKED = 3;
        public static int ROTATION_LOCKED_REVERSED_PORTRAIT = 4;
        public static int ROTATION_LOCKED_REVERSED_LANDSCAPE = 5;

        /// <summary>
        /// Defaults to the unlocked code 3, and the back-disable, immersive and dialog flags start
        /// off.
        /// </summary>
        public int rotationMode = ROTATION_UNLOCKED;
        public bool backDisabled = false;
        public bool immersiveMode = false;
        public bool showDialog = false;
    }
}
