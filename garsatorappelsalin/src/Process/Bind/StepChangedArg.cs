/*
 * A read-only pair of a BindDevProcessStep and its Error, which BindDevProcess.EnterStep sends
 * with StepChangedEvent; for the Complete step, the Error is the run's outcome. The parameterless
 * constructor leaves both fields at their defaults.
 */
namespace garsator.app.elsalin.Process.Bind
{
    public class StepChangedArg
    {
        protected BindDevProcessStep _step;
        protected ns.tellania.cmn.error.Error _error;

        public BindDevProcessStep Step
        {
            get
            {
                return _step;
            }
        }
        public ns.tellania.cmn.error.Error Error
        {
            get
            {
                return _error;
            }
        }

        public StepChangedArg()
        {
        }
        public StepChangedArg(BindDevProcessStep step, ns.tellania.cmn.error.Error err)
        {
            _step = step;
            _error = err;
        }
    }
}
