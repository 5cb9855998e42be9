/*
 * Rotates a bitmap by a right angle chosen from an arbitrary angle. RotateImage snaps the angle to
 * 0, 90, 180 or 270 and reports that choice through the out parameter. It then allocates a target
 * bitmap, with width and height swapped for quarter turns, and hands both bitmaps to
 * InternalRotateImage. That method locks both as 32bpp ARGB and copies pixels through raw int
 * pointers, one index per pixel, which needs an unsafe build. The source bitmap is only read, and
 * a new image is returned.
 */
using System.Drawing;

namespace TalbeTo.Utils {
    public static class Rotator  {
        public static Image RotateImage(int rotationAngle, Bitmap originalBitmap, out int rotation) {
            //Here we step forward by 45 degrees so trailing offsets favor a up before down and left to right directions. 
            //Typically how most maps work. This shifts the threshold of changing images forward by 90 degree modifictions.
            if (rotationAngle > 360) {  //If the rotation angle is past the end of the circle.
                rotationAngle -= 360;   //Drop the rotation angle back around to the front of the cirle.
            }
            // After the shift each quadrant reaches 45 degrees on either side of its angle. For
            // example, 44 becomes 89 and snaps to 0, 45 becomes 90 and snaps to 90, and 400 wraps
            // to 40, becomes 85 and snaps to 0.
            rotationAngle += 45;   //Advance the rotation 45 degrees to set the threshold camp where it should be.

            if (rotationAngle >= 0 && rotationAngle < 90) {
                rotation = 0;
            } else if (rotationAngle >= 90 && rotationAngle < 180) {
                rotation = 90;
            } else if (rotationAngle >= 180 && rotationAngle < 270) {
                rotation = 180;
            } else if (rotationAngle >= 270 && rotationAngle < 360) {
                rotation = 270;
            } else {
                // Reached when the shifted value is 360 or more, or below 0, and both fall back to
                // 0: 350 becomes 395, and -50 becomes -5. Only one 360 is subtracted, so 800
                // becomes 485 and also lands here.
                rotation = 0;
            }
            rotationAngle = rotation;

            // A quarter turn swaps the axes, so a 3x2 source needs a 2x3 target.
            bool switchDimensions = rotationAngle == 90 || rotationAngle == 270;
            int width = switchDimensions ? originalBitmap.Height : originalBitmap.Width;
            int height = switchDimensions ? originalBitmap.Width : originalBitmap.Height;
            Bitmap rotatedBitmap = new Bitmap(width, height);

            InternalRotateImage(rotationAngle, originalBitmap, rotatedBitmap);
            return rotatedBitmap;
        }

        unsafe private static void InternalRotateImage(int rotationAngle, Bitmap originalBitmap, Bitmap rotatedBitmap) {
            int rotatedWidth = rotatedBitmap.Width;
            int rotatedHeight = rotatedBitmap.Height;

            int originalWidth = originalBitmap.Width;
            int originalHeight = originalBitmap.Height;

            int rotatedWidthMinus1 = rotatedWidth - 1;
            int rotatedHeightMinus1 = rotatedHeight - 1;


            // Both locks request Format32bppArgb, so each pixel is one int and each row is exactly
            // width ints. The offset arithmetic below relies on this, with index = x + y * width.
            System.Drawing.Imaging.BitmapData originalBitmabData = originalBitmap.LockBits(
                new Rectangle(0, 0, originalWidth, originalHeight),
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Drawing.Imaging.BitmapData rotatedBitmabData = rotatedBitmap.LockBits(
                new Rectangle(0, 0, rotatedBitmap.Width, rotatedBitmap.Height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            int* originalPointer = (int*)originalBitmabData.Scan0.ToPointer();
            int* rotatedPointer = (int*)rotatedBitmabData.Scan0.ToPointer();

            switch (rotationAngle) {
                // The dimensions are equal, so all width * height pixels are copied in order.
                case (0):
                    for (int offset = 0; offset < originalWidth * originalHeight; offset++) {
                        rotatedPointer[offset] = originalPointer[offset];
                    }
                    break;
                case (90):
                    // Clockwise quarter turn: the pixel at (x, y) goes to column rotatedWidth-1-y,
                    // row x. In a 3x2 source the top-left pixel (0,0) lands at (1,0), the
                    // top-right of the 2x3 result.
                    for (int originalY = 0; originalY < originalHeight; originalY++) {
                        int rotatedX = rotatedWidthMinus1 - originalY;
                        int originalPoint = (originalY * originalWidth);
                        for (int originalX = 0; originalX < originalWidth; originalX++) {
                            int targetOffset = originalX + originalPoint;
                            int rotatedXOffset = rotatedX + (originalX * rotatedWidth);
                            rotatedPointer[rotatedXOffset] = originalPointer[targetOffset];
                        }
                    }
                    break;
                case (180):
                    // Half turn: the pixel at (x, y) goes to (width-1-x, height-1-y), mirroring
                    // both axes.
                    for (int originalY = 0; originalY < originalHeight; originalY++) {
                        int rotatedYOffset = (rotatedHeightMinus1 - originalY) * rotatedWidth;
                        int originalPoint = (originalY * originalWidth);
                        for (int originalX = 0; originalX < originalWidth; originalX++) {
                            int targetOffset = originalX + originalPoint;
                            int rotatedX = rotatedWidthMinus1 - originalX;
                            int rotatedXYOffset = rotatedX + rotatedYOffset;
                            rotatedPointer[rotatedXYOffset] = originalPointer[targetOffset];
                        }
                    }
                    break;
                case (270):
                    // Counter-clockwise quarter turn: the pixel at (x, y) goes to column y, row
                    // rotatedHeight-1-x. In the 3x2 example, (0,0) lands at (0,2), the
                    // bottom-left.
                    for (int originalY = 0; originalY < originalHeight; originalY++) {
                        int rotatedX = originalY;
                        int originalPoint = (originalY * originalWidth);
                        for (int originalX = 0; originalX < originalWidth; originalX++) {
                            int targetOffset = originalX + originalPoint;
                            int rotatedY = rotatedHeightMinus1 - originalX;
                            int rotatedYOffset = (rotatedY * rotatedWidth);
                            int rotatedXYOffset = rotatedX + rotatedYOffset;
                            rotatedPointer[rotatedXYOffset] = originalPointer[targetOffset];
                        }
                    }
                    break;
            }
            // Unlocking copies the written pixels into rotatedBitmap, so this must happen before
            // the returned image is used.
            originalBitmap.UnlockBits(originalBitmabData);
            rotatedBitmap.UnlockBits(rotatedBitmabData);
        }
    }
}
