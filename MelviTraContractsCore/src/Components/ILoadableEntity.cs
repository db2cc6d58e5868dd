using System;

namespace MelviTra.Contracts.Core.Components
{
    /// <summary>
    /// An item of a list that loads its own details when shown (the views bind it as their
    /// LoadableEntity, the decorators implement it).
    /// </summary>
    public interface ILoadableEntity
    {
        event EventHandler LoadCompleted;

        void LoadIfNeededAsync();

        void CancelLoadingIfNeeded();
    }
}
