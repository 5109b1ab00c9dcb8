/*
 * Cuts the picture named by the first argument into a 3x3 grid, makes picture pieces 0 to 7 from
 * the first eight cells and a blank piece 8, then shuffles, solves and moves one tile, printing
 * each piece's Position after each step. It then prints the stored settings, and when two more
 * arguments follow, sets them, saves them and prints what Save returned.
 */
using System;
using System.Drawing;
using TilePuzzle.Pieces;
using TilePuzzleSettings;

namespace TilePuzzle.Example
{
    /// <summary>
    /// Cuts a picture into a 3x3 board, plays it, and reads (and, when asked, saves) the settings.
    /// </summary>
    public class Program
    {
        private const int SIZE = 3;

        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: TilePuzzleExample.exe picture [DisplayNumbers NumberColor]");
                return;
            }

            Puzzle<PuzzlePiece> puzzle = new Puzzle<PuzzlePiece>();
            using (Bitmap picture = new Bitmap(args[0]))
            {
                // Integer division drops any remainder, so a 100-pixel-wide picture gives 33-pixel
                // cells and its last pixel column is left out.
                int width = picture.Width / SIZE;
                int height = picture.Height / SIZE;
                // Runs SIZE*SIZE-1 = 8 times, so the bottom-right cell gets no picture piece and
                // is left to the blank.
                for (int i = 0; i < SIZE * SIZE - 1; i++)
                {
                    // The column is i % SIZE and the row i / SIZE, so i = 5 gives column 2, row 1,
                    // at x = 2*width, y = height.
                    Rectangle cell = new Rectangle(i % SIZE * width, i / SIZE * height, width, height);
                    // Clone makes a separate bitmap for each cell, so the pieces keep their images
                    // after the using block disposes the picture.
                    puzzle.Add(new PuzzlePiece(i, picture.Clone(cell, picture.PixelFormat)));
                }
            }
            int blank = SIZE * SIZE - 1;
            puzzle.Add(new PuzzlePiece(blank));
            puzzle.PuzzleSolved += (sender, e) => Console.WriteLine("The puzzle is solved.");

            puzzle.ShufflePuzzle();
            PrintBoard("Shuffled:", puzzle);
            puzzle.SolvePuzzle();
            PrintBoard("Solved:  ", puzzle);
            // Index 7 sits next to the blank at index 8 once the board is solved; the next swap
            // moves that tile back, which the tests expect to raise PuzzleSolved.
            puzzle.SwapWithEmpty(blank - 1);
            PrintBoard("Moved:   ", puzzle);
            puzzle.SwapWithEmpty(blank);
            puzzle.ResetImages();

            PuzzleSettings settings = new PuzzleSettings();
            Console.WriteLine("DisplayNumbers: {0}, NumberColor: {1}", settings.DisplayNumbers,
                ColorTranslator.ToHtml(settings.NumberColor));
            // Both values must be given; Convert.ToBoolean accepts only "True" or "False" text,
            // and FromHtml takes forms such as "#FF8000" or a colour name.
            if (args.Length >= 3)
            {
                settings.DisplayNumbers = Convert.ToBoolean(args[1]);
                settings.NumberColor = ColorTranslator.FromHtml(args[2]);
                Console.WriteLine("Saved: {0}", settings.Save());
            }
        }

        /// <summary>
        /// Prints the Position of each piece in list order.
        /// </summary>
        private static void PrintBoard(string title, Puzzle<PuzzlePiece> puzzle)
        {
            Console.Write(title);
            foreach (PuzzlePiece piece in puzzle)
            {
                Console.Write(" " + piece.Position);
            }
            Console.WriteLine();
        }
    }
}
