/*
 * Base for process tasks that take a monitor besides deal.
 */
namespace GarvaFen {
    public abstract class _AALProcessBasicMonoTask : _IALBaseMonoTask {
        public abstract void deal();
        public abstract void setMonoTaskMonitor(_IALProcessMonitor _monitor);
    }
}
