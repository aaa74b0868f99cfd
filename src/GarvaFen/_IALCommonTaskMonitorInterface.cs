/*
 * Declares a single discard method that every implementer must provide.
 */
namespace GarvaFen {
    public interface _IALCommonTaskMonitorInterface {
        void discard();
    }
}
