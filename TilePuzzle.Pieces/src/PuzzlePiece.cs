/*
 * Holds one tile: its target position, a current bitmap and a kept original it can be restored
 * from. A piece built without an image is the empty tile, and that flag cannot change after
 * construction.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace TilePuzzle.Pieces
{
    public class PuzzlePiece
    {
        private int _position;
        private Bitmap _bitmapImage;
        private Bitmap _originalImage;
        private bool _isEmpty;

        public Bitmap Image
        {
            get { return _bitmapImage; }
            set { _bitmapImage = value; }
        }

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
        }

        /// <summary>
        /// Makes the empty tile with no images, which is why Puzzle.ResetImages skips empty pieces.
        /// </summary>
        public PuzzlePiece(int pos)
        {
            _position = pos;
            _bitmapImage = null;
            _originalImage = null;
            _isEmpty = true;
        }

        /// <summary>
        /// Both fields start out as the same bitmap instance.
        /// </summary>
        public PuzzlePiece(int pos, Bitmap image)
        {
            _position = pos;
            _originalImage = image;
            _bitmapImage = image;
            _isEmpty = false;
        }

        /// <summary>
        /// Reset image to original image.
        /// </summary>
        public void ResetImage()
        {
            // Copies the whole original in its own pixel format, so drawing on the new Image
            // leaves the original untouched.
            _bitmapImage = _originalImage.Clone(new Rectangle(0, 0, _originalImage.Width, _originalImage.Height),
                _originalImage.PixelFormat);
        }
    }
}
