/*
 * Equality comparer for NSIndexPath that BounceCollectionViewFlowLayout passes to Contains when
 * matching visible index paths with spring-attached ones.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation;

namespace Components.Apple.Shared.EqualityComparers
{
    public partial class NSIndexPathEqualityComparer : IEqualityComparer<NSIndexPath>
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NSIndexPathEqualityComparer()
        {
        }

        #endregion
    }
}
