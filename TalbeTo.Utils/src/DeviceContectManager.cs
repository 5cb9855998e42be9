/*
 * Lazily builds one off-screen memory device context with a square bitmap selected into it,
 * exposes its handle through ShadowDC, and lets CleanUp delete both.
 */
using System;
using System.Windows.Forms;

namespace TalbeTo.Utils
{
    public class DeviceContectManager
    {
        private static DeviceContectManager instance;

        private IntPtr shadowDC = IntPtr.Zero;
        private IntPtr shadowBitmap = IntPtr.Zero;

        private DeviceContectManager()
        {
            if (shadowDC == IntPtr.Zero)
            {
                int longSize;
                int shortSize;
                IntPtr deviceContext;
                longSize = Screen.PrimaryScreen.Bounds.Height;
                shortSize = Screen.PrimaryScreen.Bounds.Width;
                // After both checks each size holds the larger dimension, so a 240x320 screen
                // gives a 320x320 bitmap.
                if (shortSize > longSize)
                {
                    longSize = shortSize;
                }
                if (longSize > shortSize)
                {
                    shortSize = longSize;
                }
                // The screen context is needed only to create compatible objects and is released
                // once the bitmap is selected.
                deviceContext = CoreDLL.GetDC(IntPtr.Zero);
                shadowDC = CoreDLL.CreateCompatibleDC(deviceContext);
                shadowBitmap = CoreDLL.CreateCompatibleBitmap(deviceContext, shortSize, longSize);
                // Selecting the bitmap gives the memory context its full-size drawing surface.
                CoreDLL.SelectObject(shadowDC, shadowBitmap);
                CoreDLL.ReleaseDC(IntPtr.Zero, deviceContext);
            }
        }

        public static DeviceContectManager Instance
        {
            get
            {
                // The constructor runs only on first access.
                if (instance == null)
                {
                    instance = new DeviceContectManager();
                }
                return instance;
            }
        }

        public void CleanUp()
        {
            CoreDLL.DeleteDC(shadowDC);
            CoreDLL.DeleteObject(shadowBitmap);

            // ShadowDC returns IntPtr.Zero after cleanup.
            shadowDC = IntPtr.Zero;
            shadowBitmap = IntPtr.Zero;
        }

        public IntPtr ShadowDC
        {
            get
            {
                return shadowDC;
            }
        }

    }
}
