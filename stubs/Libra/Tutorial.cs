// Stand-in for the Libra framework: Libra.Runtime.Tutorial (life cycle of one tutorial).
namespace Libra.Runtime.Tutorial
{
    public class BaseTutorial
    {
        public interface IHandler
        {
            void OnTutorialFinish(BaseTutorial tutorial);
        }

        private readonly IHandler m_Handler;

        public bool isFinished { get; private set; }

        public BaseTutorial(IHandler handler)
        {
            m_Handler = handler;
        }

        public virtual void OnStart() { }

        public virtual void OnUpdate() { }

        // Reports to the handler once.
        protected void Finish()
        {
            if (isFinished)
                return;
            isFinished = true;
            if (m_Handler != null)
                m_Handler.OnTutorialFinish(this);
        }
    }
}
