/*
 * Abstract base for handlers tied to one MvvmCross presentation hint type; each subclass supplies
 * HandleAsync, which yields a bool for that hint.
 */
using System.Threading.Tasks;
using MvvmCross.Views;
using MvvmCross.ViewModels;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MyTV.Core.Enums;
using MyTV.Core.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Extensions;

namespace MyTV.Core.PresentationHandlers
{
    /// <summary>
    /// The constraint limits TPresentationHint to MvxPresentationHint or a subtype of it.
    /// </summary>
    public abstract class BasePresentationHandler<TPresentationHint> : IPresentationHandler<TPresentationHint> where TPresentationHint : MvxPresentationHint
    {
        #region IPresentationHandler implementation
        public abstract Task<bool> HandleAsync(TPresentationHint hint);
        #endregion
    }
}
