/*
 * Tests Puzzle<PuzzlePiece> as a list of tiles holding one blank piece. Board builds picture
 * pieces with the given positions followed by a blank whose position equals their count, and
 * Positions reads the positions back in list order. The tests cover list access, the exact-type
 * rule for added items, shuffling, swapping with the blank and the PuzzleSolved event, sorting by
 * position, and resetting images.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Threading;
using TilePuzzle.Pieces;
using Xunit;

namespace TilePuzzle.Tests
{
    public class PuzzleTests
    {
        /// <summary>
        /// Derives from PuzzlePiece only to check that a subclass is rejected even though it is a
        /// PuzzlePiece.
        /// </summary>
        private class SpecialPiece : PuzzlePiece
        {
            public SpecialPiece() : base(0)
            {
            }
        }

        /// <summary>
        /// A board of picture pieces with the given positions, in that order, and a blank piece last.
        /// </summary>
        private static Puzzle<PuzzlePiece> Board(params int[] positions)
        {
            Puzzle<PuzzlePiece> puzzle = new Puzzle<PuzzlePiece>();
            foreach (int position in positions)
            {
                puzzle.Add(new PuzzlePiece(position, new Bitmap(2, 2)));
            }
            // The blank takes the next position, so Board(0, 1) puts a blank with Position 2 at
            // index 2.
            puzzle.Add(new PuzzlePiece(positions.Length));
            return puzzle;
        }

        private static int[] Positions(Puzzle<PuzzlePiece> puzzle)
        {
            // Cast<PuzzlePiece> lets LINQ read the puzzle's pieces in enumeration order.
            return puzzle.Cast<PuzzlePiece>().Select(piece => piece.Position).ToArray();
        }

        [Fact]
        public void BoardHoldsPiecesAtTheirIndex()
        {
            PuzzlePiece piece = new PuzzlePiece(1, new Bitmap(2, 2));
            PuzzlePiece blank = new PuzzlePiece(2);
            Puzzle<PuzzlePiece> puzzle = new Puzzle<PuzzlePiece>();
            puzzle.Add(new PuzzlePiece(0, new Bitmap(2, 2)));
            puzzle.Add(blank);

            // Inserting at 1 shifts the blank from index 1 to 2, which the IndexOf checks then
            // follow back to 1 after the removal.
            puzzle.Insert(1, piece);

            Assert.Equal(new[] { 0, 1, 2 }, Positions(puzzle));
            Assert.Same(piece, puzzle[1]);
            Assert.Equal(2, puzzle.IndexOf(blank));
            puzzle.Remove(piece);
            Assert.False(puzzle.Contains(piece));
            Assert.Equal(1, puzzle.IndexOf(blank));
        }

        [Fact]
        public void BoardAcceptsOnlyExactlyPuzzlePiece()
        {
            Puzzle<PuzzlePiece> puzzle = Board();

            Assert.Throws<ArgumentException>(() => puzzle.Add(new SpecialPiece()));
            // Through IList even a non-piece object must be refused; Single then shows neither
            // failed Add changed the one-piece board.
            Assert.Throws<ArgumentException>(() => ((IList)puzzle).Add("piece"));
            Assert.Single(puzzle);
        }

        [Fact]
        public void ShuffleKeepsThePiecesInANewOrderMovesTheBlankAndThrowsWhenEmpty()
        {
            Puzzle<PuzzlePiece> puzzle = Board(0, 1, 2, 3, 4, 5, 6, 7);
            PuzzlePiece[] pieces = puzzle.Cast<PuzzlePiece>().ToArray();

            puzzle.ShufflePuzzle();

            Assert.NotEqual(pieces, puzzle.Cast<PuzzlePiece>());
            // Sorting both sides by Position shows the shuffle kept exactly the same pieces while
            // changing their order.
            Assert.Equal(pieces.OrderBy(piece => piece.Position), puzzle.Cast<PuzzlePiece>().OrderBy(piece => piece.Position));
            // The seed is the clock's millisecond, so each shuffle waits for a new one.
            bool blankMoved = false;
            for (int shuffle = 0; shuffle < 20 && !blankMoved; shuffle++)
            {
                Thread.Sleep(2);
                puzzle.ShufflePuzzle();
                // Index 8 is where Board put the blank, so a picture piece there means the blank
                // was moved.
                blankMoved = !puzzle[8].IsEmpty;
            }
            Assert.True(blankMoved);
            // An empty puzzle is expected to throw ArgumentOutOfRangeException on shuffle.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Puzzle<PuzzlePiece>().ShufflePuzzle());
        }

        [Fact]
        public void SwapWithEmptyMovesThePieceRaisesPuzzleSolvedOnlyWhenSolvedAndNeedsABlank()
        {
            Puzzle<PuzzlePiece> puzzle = Board(0, 1);
            PuzzlePiece piece = puzzle[1];
            int solved = 0;
            puzzle.PuzzleSolved += (sender, e) => solved++;

            // Board(0, 1) has the blank at index 2; swapping index 1 gives positions 0, 2, 1,
            // which is not solved, so no event is expected.
            puzzle.SwapWithEmpty(1);

            Assert.Same(piece, puzzle[2]);
            Assert.True(puzzle[1].IsEmpty);
            Assert.Equal(0, solved);

            // Swapping index 2 puts the piece back, restoring 0, 1, 2 and raising PuzzleSolved
            // exactly once.
            puzzle.SwapWithEmpty(2);

            Assert.Equal(new[] { 0, 1, 2 }, Positions(puzzle));
            Assert.Equal(1, solved);

            // With the blank removed no piece is empty, so any swap is expected to throw
            // InvalidOperationException.
            puzzle.RemoveAt(2);
            Assert.Throws<InvalidOperationException>(() => puzzle.SwapWithEmpty(0));
        }

        [Fact]
        public void SolvePuzzleSortsThePiecesByPosition()
        {
            // Board also adds the blank with Position 5 at the end, so the sorted result runs 0 to
            // 5.
            Puzzle<PuzzlePiece> puzzle = Board(3, 1, 4, 0, 2);

            puzzle.SolvePuzzle();

            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Positions(puzzle));
        }

        [Fact]
        public void ResetImagesGivesEachPicturePieceAFullCopyOfItsOriginal()
        {
            // The red pixel sits in the bottom-right corner, so a copy that was cut short or the
            // wrong size would lose it.
            Bitmap original = new Bitmap(3, 2);
            original.SetPixel(2, 1, Color.Red);
            Puzzle<PuzzlePiece> puzzle = new Puzzle<PuzzlePiece>();
            puzzle.Add(new PuzzlePiece(0, original));
            puzzle.Add(new PuzzlePiece(1));

            puzzle.ResetImages();

            Bitmap copy = puzzle[0].Image;
            Assert.NotSame(original, copy);
            Assert.Equal(original.Size, copy.Size);
            Assert.Equal(Color.Red.ToArgb(), copy.GetPixel(2, 1).ToArgb());
            // The blank piece has no image, and ResetImages is expected to leave it null.
            Assert.Null(puzzle[1].Image);
        }
    }
}
