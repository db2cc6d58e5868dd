/*
 * Extends MvvmCross navigation with a Navigate overload that wraps a parameter in a view-model
 * instance request and applies it with an empty bundle.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MyTV.Core
{
    public class AuthenticatorNavigationService : MvxNavigationService
    {
        public async Task<TViewModel> Navigate<TViewModel, TParameter>( TParameter parameter )
            where TViewModel : IMvxViewModel<TParameter>
        {
            return await ApplyRequest<TViewModel>( new MvxViewModelInstanceRequest<TViewModel>( parameter ), new MvxBundle(), default);
        }
    }
}
