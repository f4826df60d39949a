using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    /// <summary>
    /// Builds the grass field of the current mission and runs it: the shooter, the skills, the
    /// mower car, the box, coins, and the next field once the grass is gone.
    /// </summary>
    public class GameCtrl : TMonoSingleton<GameCtrl>
    {
        // A field is GridSize x GridSize grass pieces, GrassSpacing apart as in Car.
        private const int GridSize = 10;
        private const float GrassSpacing = 0.36f;
        private const float Half = (GridSize - 1) * GrassSpacing * 0.5f;
        private const int CarPointCount = 37;

        public GameObject Floor;
        public GameObject GrassRoot;
        public GameObject DeathGrass;
        public GameObject GrassSkill003Root;
        public GameObject GrassEffectRoot;
        public GameObject CoinShowEffectRoot;
        public GameObject CarPoint;
        public GameObject Garden;

        public Shooter MainShooter;
        public TDMission TDMission;
        public BigInteger CurGrassStrength;
        public List<int> SkillCDList;

        // 1 while skill 001 (every layer) or skill 002 (two blades) runs.
        public int Skill1
        {
            get { return Time.time < m_Skill1EndTime ? 1 : 0; }
        }

        public int Skill2
        {
            get { return Time.time < m_Skill2EndTime ? 1 : 0; }
        }

        public bool IsBossLevel;
        public bool isChangeBossLevel;
        public bool IsCanFreeLevelUp = true;
        public Action CheckTapPowerFunc;

        private Car m_Car;
        private GameObject m_Box;
        private bool m_WaitFloor2;
        private float m_Skill1EndTime;
        private float m_Skill2EndTime;
        private float m_Skill003EndTime;

        public override void OnSingletonInit()
        {
            GameData data = DataClassHandler<GameData>.data;

            // The car's route: from one side of the field to the other, zigzagging between the
            // near and the far edge.
            for (int i = 0; i < CarPointCount; i++)
            {
                GameObject point = new GameObject("CarPoint" + i);
                point.transform.SetParent(CarPoint.transform);
                point.transform.position = new Vector3(-Half + i * 2 * Half / (CarPointCount - 1), 0, i % 2 == 0 ? -Half : Half);
            }

            // Floor: the ground plane first, then the box.
            new GameObject("Ground").transform.SetParent(Floor.transform);
            ChangeFloor(data.GetGroundLv());
            m_Box = new GameObject("Box");
            m_Box.tag = "Box";
            m_Box.layer = LayerMask.NameToLayer("Box");
            m_Box.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            m_Box.transform.SetParent(Floor.transform);
            Garden.SetActive(false);

            SkillCDList = new List<int>();
            for (int i = 0; i < TDSkillTable.count; i++)
            {
                SkillCDList.Add(TDSkillTable.dataList[i].duration);
            }

            MainShooter = new Shooter();
            ChangeWeapon(data.GetWeaponId());

            UpGround2Creat(true);

            m_Car = new Car("Car", 1f, CarPoint.transform.GetChild(0).position, new Vector3(0, 45, 0));
            m_Car.Init();
        }

        private void Update()
        {
            MainShooter.Update();

            // The car starts while skill 003 time lasts, and again on the next field after it
            // parks itself on clearing one.
            if (Time.time < m_Skill003EndTime)
            {
                if (!m_Car.m_Model.activeSelf && GrassRoot.transform.childCount > 0)
                {
                    m_Car.Start();
                }
                m_Car.UpdateCheck();
            }
            else if (m_Car.m_Model.activeSelf)
            {
                m_Car.Init();
            }

            if (GrassRoot.transform.childCount <= 0)
            {
                UpGround2Creat(false);
            }
        }

        /// <summary>
        /// Builds a field. isInit builds the saved mission's field as it is (at the start);
        /// otherwise the next field: the first time floor 1 is done, the floor 2 prompt opens and
        /// Check2FloorCreat builds it; nothing more happens while the prompt waits.
        /// </summary>
        public void UpGround2Creat(bool isInit = false)
        {
            if (m_WaitFloor2)
            {
                return;
            }

            if (!isInit)
            {
                if (DataClassHandler<GameData>.data.BoxData.GetCurFloor() == 1)
                {
                    m_WaitFloor2 = true;
                    UIMgr.S.OpenTopPanel(UIID.Floor2CreatPanel);
                    return;
                }
                NextMission();
            }
            BuildField();
        }

        public void Check2FloorCreat()
        {
            m_WaitFloor2 = false;
            NextMission();
            BuildField();
        }

        /// <summary>
        /// Raises the floor and the mission (held at the table's last row). A normal field that
        /// ends on its own counts a boss round; the new field is a boss field when
        /// isChangeBossLevel was set.
        /// </summary>
        private void NextMission()
        {
            GameData data = DataClassHandler<GameData>.data;
            data.BoxData.AddCurFloor();
            if (data.GetCurMissionNum() + 1 < TDMissionTable.count)
            {
                data.AddMissionNum();
            }
            if (!IsBossLevel && !isChangeBossLevel)
            {
                data.SetBossRoundCount(data.GetBossRoundCount() + 1);
            }
            IsBossLevel = isChangeBossLevel;
            isChangeBossLevel = false;
            data.myAchievementData.AddValue(0);
        }

        private void BuildField()
        {
            GameData data = DataClassHandler<GameData>.data;
            TDMission = TDMissionTable.GetData(data.GetCurMissionNum() + 1);
            CurGrassStrength = new BigInteger(TDMission.grassStrength);
            int plies = TDMission.pliesNumber;

            // Grass left from the last field (a boss field can start before it is cleared).
            while (GrassRoot.transform.childCount > 0)
            {
                Transform left = GrassRoot.transform.GetChild(0);
                left.gameObject.SetActive(false);
                left.SetParent(DeathGrass.transform);
            }

            for (int x = 0; x < GridSize; x++)
            {
                for (int z = 0; z < GridSize; z++)
                {
                    GameObject grass = TakeGrass(plies);
                    grass.transform.position = new Vector3(x * GrassSpacing - Half, 0, z * GrassSpacing - Half);
                }
            }

            m_Box.transform.position = new Vector3(Random.Range(0, GridSize) * GrassSpacing - Half, 0, Random.Range(0, GridSize) * GrassSpacing - Half);
            m_Box.SetActive(true);

            CheckAttributeUnlock();
            TSingleton<EventSystem>.S.Send(EventID.OnUpGround2Creat);
        }

        /// <summary>
        /// A grass piece from the cut ones under DeathGrass, else a new one, with one child per
        /// ply, all standing.
        /// </summary>
        private GameObject TakeGrass(int plies)
        {
            GameObject grass;
            if (DeathGrass.transform.childCount > 0)
            {
                grass = DeathGrass.transform.GetChild(0).gameObject;
            }
            else
            {
                grass = new GameObject("Grass");
                grass.layer = LayerMask.NameToLayer("Grass");
                grass.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
                grass.AddComponent<GrassPlies>();
            }
            grass.transform.SetParent(GrassRoot.transform);

            while (grass.transform.childCount < plies)
            {
                new GameObject("Ply").transform.SetParent(grass.transform);
            }
            for (int i = 0; i < plies; i++)
            {
                grass.transform.GetChild(i).gameObject.SetActive(true);
            }

            grass.GetComponent<GrassPlies>().PliesCount = plies;
            grass.SetActive(true);
            return grass;
        }

        /// <summary>
        /// Auto fire (attribute 0) and tap power (attribute 1) unlock once the mission count
        /// reaches their row's unlockMission.
        /// </summary>
        private void CheckAttributeUnlock()
        {
            GameData data = DataClassHandler<GameData>.data;
            if (!data.fireAutomaticData.IsUnlock && data.GetCurMissionNum() >= TDAttributeTable.GetData(0).unlockMission)
            {
                data.fireAutomaticData.IsUnlock = true;
                data.fireAutomaticData.SetDataDirty();
                TSingleton<EventSystem>.S.Send(EventID.OnFireAutoUnlock);
            }
            if (!data.fireManualData.IsUnlock && data.GetCurMissionNum() >= TDAttributeTable.GetData(1).unlockMission)
            {
                data.fireManualData.IsUnlock = true;
                data.fireManualData.SetDataDirty();
                TSingleton<EventSystem>.S.Send(EventID.OnFireManualUnlock);
            }
        }

        public bool IsOverEightPerCent()
        {
            return GridSize * GridSize - GrassRoot.transform.childCount > GridSize * GridSize * 0.08f;
        }

        /// <summary>
        /// The coin value of one ply: the grass value row's value times the ground, garden and
        /// skin multipliers. The skin's 1 + 0.1 a level is taken as (10 + level) / 10.
        /// </summary>
        public BigInteger GetBaseCoin()
        {
            GameData data = DataClassHandler<GameData>.data;
            int skinLv = data.skinData.GetSkinLvlData(data.skinData.usingId).lvl;
            return new BigInteger(TDValueTable.GetData(data.grassvalueData.GrassValueLv).value)
                * new BigInteger(TDGroundTable.GetData(data.GetGroundLv()).dsc)
                * new BigInteger(TDGardenTable.GetData(data.gardenData.GardenLevel).value)
                * (10 + skinLv) / 10;
        }

        public void AddCoin(int count, Transform from)
        {
            PlayerInfoMgr.AddCoins(GetBaseCoin() * count);
        }

        public void GetBox()
        {
            m_Box.SetActive(false);
            DataClassHandler<GameData>.data.AddBoxCountList((GetBaseCoin() * 50).ToString());
            DataClassHandler<GameData>.data.myAchievementData.AddValue(1);
        }

        public GameObject GetGrassEffect()
        {
            return TakeEffect(GrassEffectRoot, "GrassEffect");
        }

        public GameObject GetCoinShowEffect()
        {
            return TakeEffect(CoinShowEffectRoot, "CoinShowEffect");
        }

        /// <summary>
        /// A hidden effect under root with its children on again, else a new one. The caller
        /// takes it off the root while it plays and puts it back hidden.
        /// </summary>
        private GameObject TakeEffect(GameObject root, string path)
        {
            GameObject effect = null;
            for (int i = 0; i < root.transform.childCount; i++)
            {
                if (!root.transform.GetChild(i).gameObject.activeSelf)
                {
                    effect = root.transform.GetChild(i).gameObject;
                    break;
                }
            }
            if (effect == null)
            {
                effect = Instantiate(Resources.Load(path)) as GameObject;
                effect.transform.SetParent(root.transform);
            }
            for (int i = 0; i < effect.transform.childCount; i++)
            {
                effect.transform.GetChild(i).gameObject.SetActive(true);
            }
            return effect;
        }

        public void Skill001()
        {
            m_Skill1EndTime = Time.time + SkillCDList[0];
        }

        public void Skill002()
        {
            m_Skill2EndTime = Time.time + SkillCDList[1];
        }

        /// <summary>
        /// Runs the mower car for seconds from now (Update starts it); a restored time (at the
        /// start) runs the same way.
        /// </summary>
        public void Skill003(float seconds, bool restore = false)
        {
            m_Skill003EndTime = Time.time + seconds;
        }

        /// <summary>
        /// A blade too weak for a ply: shows the tap power tip until tap power cuts a ply.
        /// </summary>
        public void TipToLevelUp2Atr()
        {
            NewGamingPanel panel = (NewGamingPanel)UIMgr.S.FindPanel(UIID.GamingPanel);
            panel.ShowTapPowerTips();
            CheckTapPowerFunc = () =>
            {
                if (new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).strength) >= CurGrassStrength)
                {
                    panel.HideTapPowerTips();
                    CheckTapPowerFunc = null;
                }
            };
        }

        /// <summary>
        /// After a free level up, no other is offered for a minute.
        /// </summary>
        public void FreeLevelUpDown()
        {
            IsCanFreeLevelUp = false;
            new ProcessFunction(60f, () =>
            {
                IsCanFreeLevelUp = true;
            });
        }

        /// <summary>
        /// The ground plane takes the look of that ground row, and the gaming panel its
        /// multiplier.
        /// </summary>
        public void ChangeFloor(int groundLv)
        {
            TDGround ground = TDGroundTable.GetData(groundLv);
            SetLook(Floor.transform.GetChild(0), ground.uI);
            NewGamingPanel panel = UIMgr.S.FindPanel(UIID.GamingPanel) as NewGamingPanel;
            if (panel != null)
            {
                panel.SetAddGold(ground.dsc);
            }
        }

        public void ChangeWeapon(int id)
        {
            MainShooter.ChangeWeapon(id);
        }

        public void SetCarTexture(int id)
        {
            m_Car.SetTexture(id);
        }

        public void EnterGardenSystem()
        {
            Floor.SetActive(false);
            GrassRoot.SetActive(false);
            Garden.SetActive(true);
            UpdateGardenSystem();
            MainShooter.IsUIStop = true;
        }

        public void UpdateGardenSystem()
        {
            SetLook(Garden.transform, string.Format("Garden_{0}", DataClassHandler<GameData>.data.gardenData.GardenLevel + 1));
        }

        public void ExitGardenSystem()
        {
            Garden.SetActive(false);
            Floor.SetActive(true);
            GrassRoot.SetActive(true);
            MainShooter.IsUIStop = false;
            // The gaming panel opened on the way back gets the shooter, as at the start.
            ((NewGamingPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel)).MainShooter = MainShooter;
        }

        /// <summary>
        /// Replaces the model under parent with the one at path.
        /// </summary>
        private void SetLook(Transform parent, string path)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                GameObject old = parent.GetChild(i).gameObject;
                old.transform.SetParent(null);
                Destroy(old);
            }
            GameObject look = Instantiate(Resources.Load(path)) as GameObject;
            look.transform.SetParent(parent, false);
        }
    }
}
