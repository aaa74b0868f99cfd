/*
 * addStep ignores a null counter; otherwise it queues a task on the shared mono task manager, and
 * that task records one done step on the counter when dealt.
 */
namespace GarvaFen {
	public class ALStepCounterAddStepMonoTask : _IALBaseMonoTask {

        private ALStepCounter _m_scStepCounter;

		public static void addStep(ALStepCounter _stepCounter) {
			if (_stepCounter == null) {
				return;
			}

			ALStepCounterAddStepMonoTask addTask = 
				new  ALStepCounterAddStepMonoTask (_stepCounter);
			ALMonoTaskMgr.instance.addMonoTask (addTask);
		}

		public ALStepCounterAddStepMonoTask(ALStepCounter _stepCounter) {
			_m_scStepCounter = _stepCounter;
		}

		public void deal() {
			_m_scStepCounter.addDoneStepCount ();
		}
	}
}
