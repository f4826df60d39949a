using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Holds the loader shared by list cells that have none of their own.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        public ResLoader MainLoader;

        public override void OnSingletonInit()
        {
            MainLoader = ResLoader.Allocate("GameplayMgr");
        }
    }
}
