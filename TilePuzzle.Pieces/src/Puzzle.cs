using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace TilePuzzle.Pieces
{
    /// <summary>
    /// The list position of each piece is its place on the board. Position is the place where the
    /// piece belongs, so the board is solved when every Position equals its index.
    /// </summary>
    public class Puzzle<T> : CollectionBase
    {
        public EventHandler PuzzleSolved;

        protected void OnPuzzleSolved(object sender)
        {
            if (PuzzleSolved != null)
            {
                PuzzleSolved(sender, new EventArgs());
            }
        }

        private bool _isSolved;
        
        public PuzzlePiece this[int index]
        {
            get
            {
                return List[index] as PuzzlePiece;
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(PuzzlePiece value)
        {
            return (List.Add(value));
        }

        public int IndexOf(PuzzlePiece value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, PuzzlePiece value)
        {
            List.Insert(index, value);
        }

        public void Remove(PuzzlePiece value)
        {
            List.Remove(value);
        }

        public bool Contains(PuzzlePiece value)
        {
            return (List.Contains(value));
        }

        /// <summary>
        /// Shuffle the puzzle pieces.
        /// </summary>
        public void ShufflePuzzle()
        {
            try
            {
                int randomItem;
                // The seed comes from the clock's milliseconds, so two puzzles shuffled in the
                // same millisecond get the same order.
                Random random = new Random(DateTime.Now.Millisecond);
                ArrayList shuffledList = new ArrayList();

                // There is no increment here: RemoveAt shrinks Count, which ends the loop once one
                // piece is left.
                for (int i = 0; i < List.Count - 1; )
                {
                    // The upper bound is exclusive, so every piece left, the last one too, can be drawn.
                    randomItem = random.Next(0, List.Count);
                    shuffledList.Add(List[randomItem]);
                    List.RemoveAt(randomItem);
                }

                // Moves the one piece left over. An empty puzzle throws here.
                shuffledList.Add(List[0]);
                List.RemoveAt(0);

                for (int j = 0; j < shuffledList.Count; j++)
                {
                    List.Add(shuffledList[j]);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Solve the puzzle by sorting the pieces.
        /// </summary>
        public void SolvePuzzle()
        {
            Sort();
        }

        /// <summary>
        /// Swap a puzzle piece using the current empty puzzle piece.
        /// </summary>
        /// <param name="src">Source puzzle piece index</param>
        public void SwapWithEmpty(int? src)
        {
            // If no piece is blank, dst stays null and Swap throws InvalidOperationException. A
            // null src throws in the same way.
            int? dst = null;
            for (int i = 0; i < List.Count; i++)
            {
                if ((List[i] as PuzzlePiece).IsEmpty)
                {
                    dst = i;
                    break;
                }
            }
            Swap(src, dst);
            // The check runs after every swap, so a move that completes the board raises
            // PuzzleSolved.
            if (CheckForWin())
            {
                OnPuzzleSolved(this);
            }
        }

        /// <summary>
        /// Reset all images to starting position images.
        /// </summary>
        public void ResetImages()
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (!(List[i] as PuzzlePiece).IsEmpty)
                {
                    (List[i] as PuzzlePiece).ResetImage();
                }
            }
        }

        protected override void OnInsert(int index, Object value)
        {
        }

        protected override void OnRemove(int index, Object value)
        {
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
        }

        protected override void OnValidate(Object value)
        {
            // Only the exact PuzzlePiece type is accepted, so subclasses are rejected. A null
            // value throws NullReferenceException here, not ArgumentException.
            if (value.GetType() != Type.GetType("TilePuzzle.Pieces.PuzzlePiece"))
            {
                throw new ArgumentException("value must be of type TilePuzzle.Pieces.PuzzlePiece.", "value");
            }
        }

        /// <summary>
        /// Sort the puzzle pieces based on their position.
        /// </summary>
        protected void Sort()
        {
            // Every pair (i, j) is checked, and pieces are swapped when the one at i has the
            // smaller Position. When the loops finish, the list is in ascending Position order.
            for (int i = 0; i < List.Count; i++)
            {
                for (int j = 0; j < List.Count; j++)
                {
                    if ((List[i] as PuzzlePiece).Position < (List[j] as PuzzlePiece).Position)
                    {
                        PuzzlePiece temp = List[i] as PuzzlePiece;
                        List[i] = List[j];
                        List[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Determine if all the puzzle pieces are in their proper positions, which would mean the puzzle is solved.
        /// </summary>
        /// <returns>Returns true if all the pieces are in their proper positions.</returns>
        private bool CheckForWin()
        {
            for (int i = 0; i < List.Count; i++)
            {
                if ((List[i] as PuzzlePiece).Position != i)
                {
                    return false;
                }
            }
            return true;
        }
        
		/// <summary>
		/// Swaps two Object in the ArrayList.
		/// </summary>
		/// <param name="sourceIndex">Source index of the two Object in the ArrayList to swap.</param>
		/// <param name="destinationIndex">Destination index of the two Object in the ArrayList to swap.</param>
        private void Swap(int? sourceIndex, int? destinationIndex)
        {
            PuzzlePiece temp = List[sourceIndex.Value] as PuzzlePiece;
            List[sourceIndex.Value] = List[destinationIndex.Value];
            List[destinationIndex.Value] = temp;
        }
    }
}
