/*
 * Hands out random elements from a fixed set, never the same element twice in a row. The pool
 * holds every element except the one last returned, which goes back into the pool after the next
 * pick.
 */
using System;
using System.Collections.Generic;

namespace Sdk.Misc
{
    public class RandomAlternatingProvider<T>
    {
        private readonly List<T> potentialNextElements;

        private T lastElement;
        /// <summary>
        /// Tracked separately because default(T) may be a real element, and the first call must not
        /// add it to the pool.
        /// </summary>
        private bool hasLastElement;

        public RandomAlternatingProvider(ICollection<T> elements)
        {
            // With a single element, the pool would be empty on the second call.
            if (elements.Count < 2)
            {
                throw new InvalidOperationException("Must have at least 2 elements to enable alternating provision.");
            }

            // A copy, so later changes to the passed collection have no effect. Duplicate values
            // in it can still come out twice in a row.
            potentialNextElements = new List<T>(elements);
        }

        public T Next
        {
            get
            {
                int randomIdx = UnityEngine.Random.Range(0, potentialNextElements.Count);
                T next = potentialNextElements[randomIdx];
                potentialNextElements.RemoveAt(randomIdx);

                if (hasLastElement)
                {
                    potentialNextElements.Add(lastElement);
                }
                lastElement = next;
                hasLastElement = true;

                return next;
            }
        }
    }
}
