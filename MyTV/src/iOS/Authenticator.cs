using System;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Authenticator;
using Foundation;
using LocalAuthentication;
using MvvmCross.Localization;

namespace MyTV.iOS
{
    /// <summary>
    /// Authenticator.
    /// </summary>
    public class Authenticator : IAuthenticator
    {
        private readonly IMvxTextProvider resourceLoader;
        private NSError AuthError;
        private DateTime lastCheck;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MyTV.iOS.Authenticator"/> class.
        /// </summary>
        public Authenticator(IMvxTextProvider resourceLoader)
        {
            this.resourceLoader = resourceLoader;
        }

        /// <summary>
        /// Authenticate the specified reason.
        /// </summary>
        /// <param name="reason">Reason.</param>
        public Task<bool> Authenticate(string reason)
        {
            // Each branch below completes this source exactly once, either at once or later from
            // the LocalAuthentication callback, which can arrive on another thread.
            var taskSource = new TaskCompletionSource<bool>();

            // Don't ask too often
            if (DateTime.Now - lastCheck < TimeSpan.FromSeconds(10))
            {
                // A prompt within ten seconds of lastCheck is skipped, and the window restarts
                // from now. lastCheck starts at DateTime.MinValue, so the first call always
                // prompts.
                lastCheck = DateTime.Now;
                taskSource.SetResult(true);
                return taskSource.Task;
            }

            var context = new LAContext();

            // Test if fingerprint is available on the phone - then use that one.
            if (context.CanEvaluatePolicy(LAPolicy.DeviceOwnerAuthenticationWithBiometrics, out AuthError))
                context.EvaluatePolicy(LAPolicy.DeviceOwnerAuthenticationWithBiometrics, reason, (success, error) =>
                {
                    if (success)
                    {
                        // A successful biometric check opens the ten-second window. A failure
                        // leaves lastCheck unchanged, so the next call prompts again.
                        lastCheck = DateTime.Now;
                    }
                    taskSource.SetResult(success);
                });
            // If fingerprint is not available, use the passcode on the phone.
            else if (context.CanEvaluatePolicy(LAPolicy.DeviceOwnerAuthentication, out AuthError))
                context.EvaluatePolicy(LAPolicy.DeviceOwnerAuthentication,
                                       reason,
                                       (success, error) => taskSource.SetResult(success));
            else
                taskSource.SetResult(false);

            return taskSource.Task;
        }
    }
}
