using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Owns the player's save (GameData): loads it, then saves it whenever the shared recorder is
    /// marked.
    /// </summary>
    public class PlayerInfoMgr : DataClassHandler<GameData>
    {
        public PlayerInfoMgr()
        {
            Load();
            EnableAutoSave();
        }

        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        public static BigInteger playerCoins
        {
            get { return data.GetCoins(); }
        }

        /// <summary>
        /// Negative amounts spend coins. Listeners hear OnCoinsAdd after the balance changed.
        /// </summary>
        public static void AddCoins(BigInteger count)
        {
            data.AddGoldCount(count);
            TSingleton<EventSystem>.S.Send(EventID.OnCoinsAdd);
        }
    }
}
