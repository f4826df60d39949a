using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Auto fire: its level (from 1 up to the TDAutoStrength row count) and whether it is unlocked.
    /// </summary>
    public class FireAutomaticData : DataDirtyHandler
    {
        public int FireAutoLv;
        public bool IsUnlock;

        public FireAutomaticData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            FireAutoLv = 1;
        }

        public void AddFireAutoLv()
        {
            if (FireAutoLv >= TDAutoStrengthTable.count)
            {
                return;
            }
            FireAutoLv++;
            SetDataDirty();
        }
    }

    /// <summary>
    /// Tap power: its level (from 1 up to the TDManualStrength row count) and whether it is
    /// unlocked.
    /// </summary>
    public class FireManualData : DataDirtyHandler
    {
        public int FireManLv;
        public bool IsUnlock;

        public FireManualData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            FireManLv = 1;
        }

        public void AddFireManLv()
        {
            if (FireManLv >= TDManualStrengthTable.count)
            {
                return;
            }
            FireManLv++;
            SetDataDirty();
        }
    }

    public class AttributeData : IDataClass
    {
        public int m_id;

        public AttributeData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void SetData(TDAttribute tD)
        {
            m_id = tD.id;
            SetDataDirty();
        }
    }

    /// <summary>
    /// The floor the player is on: 1 for a new save, raised by GameCtrl field by field.
    /// </summary>
    public class BoxShowData : DataDirtyHandler
    {
        public int CurFloor;

        public BoxShowData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void InitBoxData()
        {
            CurFloor = 1;
            SetDataDirty();
        }

        public int GetCurFloor()
        {
            return CurFloor;
        }

        public void AddCurFloor()
        {
            CurFloor++;
            SetDataDirty();
        }
    }
}
