// Stand-in for the psai music engine (psai.net.PsaiCore): keeps the theme it was told to play, its intensity and whether music is stopped. Plays nothing.
namespace psai.net
{
    public class PsaiCore
    {
        private static PsaiCore instance;

        public static PsaiCore Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PsaiCore();
                }
                return instance;
            }
        }

        /// <summary>The last theme triggered; kept after StopMusic.</summary>
        public int themeId { get; private set; } = -1;
        public float intensity { get; private set; }
        public bool stopped { get; private set; } = true;

        public void StopMusic(bool immediately)
        {
            stopped = true;
        }

        public void TriggerMusicTheme(int themeId, float intensity)
        {
            this.themeId = themeId;
            this.intensity = intensity;
            stopped = false;
        }
    }
}
