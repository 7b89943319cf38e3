/*
 * Configures one recovery unit per 180-second cycle for stamina.
 */
namespace  App.Util {
    public class AppStaminaAutoRecovery : AppAutoRecovery<AppStaminaAutoRecovery> {
        protected override void Setup()
        {
            repeatDefaultSec = 180;
            recoveryAmount = 1;
        }
    }
}
