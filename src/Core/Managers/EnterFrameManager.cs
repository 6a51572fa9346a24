namespace Core.Managers
{
    /// <summary>
    /// The per-frame tick of GameEntry; nothing registers work on it.
    /// </summary>
    public class EnterFrameManager
    {
        private static EnterFrameManager s_instance;

        public static EnterFrameManager GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new EnterFrameManager();
            }
            return s_instance;
        }

        public void Do()
        {
        }
    }
}
