/*
 * Drives an automatic cutter model around a loop of waypoints, the children of GameCtrl's
 * CarPoint, and clears the grass and boxes it touches. UpdateCheck is the per-frame entry: it
 * refreshes the speed inputs from the fire-automatic strength level, the grass strength and the
 * mission ply count. CheckForwardGrass then collects overlapping objects, picks a speed from a
 * forward raycast and steps toward NextPos. RotationCheck advances NextPos on each waypoint
 * arrival and restarts the lap after 36 arrivals. Init parks and hides the car, Start resumes it,
 * and the next UpdateCheck shows the model again.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
public class Car
{
    public Transform m_Transform;
    public GameObject m_Model;

    /// <summary>
    /// Seconds between refreshes of Power, CurGrassS and CurGrassC in UpdateCheck; MoveSpeed itself
    /// is rebuilt on every call from the cached values.
    /// </summary>
    public float Cutcd;
    private float LastCutTime = 0;
    private NewGamingPanel GamingPanel;
    private ProcessFunction RotationPF;
    private float MoveSpeed;
    private Ixberex.BigInteger Power = 6;
    int CurCut;
    BigInteger CurGrassS;
    int CurGrassC;
    /// <summary>
    /// Scales both speeds: the power-based MoveSpeed and the fixed cruise speed 10 * 0.36 = 3.6.
    /// </summary>
    float GrassSpacing = 0.36f;

    private bool isRotation = false;
    private bool isUpSpeed = false;

    private Ray ForwardRay;
    private RaycastHit hit;
    private RaycastHit[] hits;

    private int Disindex;
    private int Index;
    private int IndexALL;
    Vector3 LastRotation;
    Vector3 LastPos;
    Vector3 NextPos;

    private float LastRayCheckTime;

    Vector3 StartPos;

    private bool IsCanUpdate = false;

    private float CurDis = 9;
    private float TempSpeed;

    private int effectIndex;

    private float CutSoundLastTime = 0f;

    private GameObject RoadRoot;

    /// <summary>
    /// Yaw angles read by Index, which runs from 1 to 6 and wraps back to 1, so entry 0 is never
    /// read; the 45° start heading is instead set directly in Init and Start.
    /// </summary>
    List<Vector3> NextDir = new List<Vector3>()
    {
        new Vector3(0,45,0),//第一个
        new Vector3(0,135,0),
        new Vector3(0,225,0),
        new Vector3(0,315,0),
        new Vector3(0,225,0),
        new Vector3(0,135,0),
        new Vector3(0,45,0),
    };

    List<bool> AtOnceRotation = new List<bool>()
    {
        false,
        false,true,false,true,false
    };

    /// <summary>
    /// Needs GameCtrl's CarPoint to hold the waypoint children before this runs; the car starts at
    /// pos rather than waypoint 0 and heads first for child 1.
    /// </summary>
    public Car(string modelID, float cutcd, Vector3 pos, Vector3 rot)
    {
        m_Model = Object.Instantiate(Resources.Load(modelID)) as GameObject;
        Cutcd = cutcd;
        RoadRoot = TMonoSingleton<GameCtrl>.S.CarPoint;
        m_Transform = m_Model.transform;
        // With no parent, the localRotation set next is the world rotation.
        m_Transform.transform.SetParent(null);
        m_Transform.transform.localRotation = Quaternion.Euler(rot);
        m_Transform.position = StartPos = pos;
        effectIndex = 0;
        CurGrassS = TMonoSingleton<GameCtrl>.S.CurGrassStrength;
        Power = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData
            .FireAutoLv).strength);
        CurGrassC = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1).pliesNumber;
        GrassSpacing = 0.36f;
        // The power-to-work ratio is capped at 30. For example, Power 600, strength 10 and 2 plies
        // give 30, so MoveSpeed = 30 * 0.36 * 0.3 = 3.24; Power 60 gives 3, so 0.324.
        BigInteger Target = Power / CurGrassS / CurGrassC >= 30 ? 30 : Power / CurGrassS / CurGrassC;
        MoveSpeed =  BigInteger.ToInt64(Target)* GrassSpacing*0.3f;
        TempSpeed = 10 * GrassSpacing;
        LastPos = m_Transform.position;
        Disindex = 0;
        CurDis = Vector3.Distance(pos, RoadRoot.transform.GetChild(1).position);
        NextPos = RoadRoot.transform.GetChild(1).position;
        Index = 1;
        IndexALL = 0;
        LastRotation = rot;
        IsCanUpdate = true;

    }

    /// <summary>
    /// Shows only the variant child whose index equals ID; the loop stops before the last child, so
    /// that child is never toggled, and an ID outside 0..childCount-2 hides every variant.
    /// </summary>
    public void SetTexture(int ID)
    {
        for (int i = 0; i < m_Model.transform.childCount-1; i++)
        {
            m_Model.transform.GetChild(i).gameObject.SetActive(i == ID);
        }

        // 冲刺起始位置特效
        GameObject Effect = UnityExtensions.LoadRes("Skill");
        Effect.transform.position = m_Model.transform.position;
        // The dash effect is destroyed by this callback one second later.
        new ProcessFunction(1f, () =>
        {
            Object.Destroy(Effect);
        });
    }
    
    /// <summary>
    /// Parks the car hidden at waypoint 0, facing 45°, with updates disabled; UpdateCheck then does
    /// nothing until Start is called.
    /// </summary>
    public void Init()
    {
        IsCanUpdate = false;
        m_Model.SetActive(false);
        m_Transform.position = RoadRoot.transform.GetChild(0).position;
        m_Transform.transform.localRotation = Quaternion.Euler(new Vector3(0,45,0));
        NextPos = RoadRoot.transform.GetChild(1).position;
        LastRotation = new Vector3(0,45,0);
        IndexALL = 0;
        LastPos = m_Transform.position;
        Disindex = 0;
        CurDis = Vector3.Distance(RoadRoot.transform.GetChild(0).position, RoadRoot.transform.GetChild(1).position);
        Index = 1;

    }

    /// <summary>
    /// Performs the same reset as Init but enables updates; it leaves the model hidden, and the
    /// next UpdateCheck shows it.
    /// </summary>
    public void Start()
    {
        LastRotation = new Vector3(0,45,0);
        IndexALL = 0;
        m_Transform.position =  RoadRoot.transform.GetChild(0).position;
        LastPos = m_Transform.position;
        NextPos = RoadRoot.transform.GetChild(1).position;
        Disindex = 0;
        CurDis = Vector3.Distance(RoadRoot.transform.GetChild(0).position, RoadRoot.transform.GetChild(1).position);
        Index = 1;
        m_Transform.transform.localRotation = Quaternion.Euler(new Vector3(0,45,0));
        IsCanUpdate = true;
    }

    /// <summary>
    /// Per-frame driver, to be called by the owner.
    /// </summary>
    public void UpdateCheck()
    {
        if (IsCanUpdate)
        {
            // With no grass left, this asks GameCtrl for a new ground and parks the car, which
            // stays parked until Start.
            if (TMonoSingleton<GameCtrl>.S.GrassRoot.transform.childCount <= 0)
            {
                TMonoSingleton<GameCtrl>.S.UpGround2Creat(false);
                Init();
                return;
            }
            if(m_Model.activeInHierarchy == false)
                m_Model.SetActive(true);
            // Recomputed every frame so a refresh of the cached inputs below takes effect at once.
            BigInteger Target = Power / CurGrassS / CurGrassC >= 30 ? 30 : Power / CurGrassS / CurGrassC;
            MoveSpeed =  BigInteger.ToInt64(Target)* GrassSpacing*0.3f;
            // Re-reads the strength table and mission data at most once per Cutcd seconds.
            if (Time.time - LastCutTime > Cutcd)
            {
                LastCutTime = Time.time;
                CurGrassS = TMonoSingleton<GameCtrl>.S.CurGrassStrength;
                Power = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData
                    .FireAutoLv).strength);
                CurGrassC = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1).pliesNumber;
            }

            if (!isRotation)
            {
                CheckForwardGrass();
            }
        }
    }

    /// <summary>
    /// Collects touched objects, sets TempSpeed from the forward ray, lets RotationCheck update
    /// NextPos, then moves the car; the rotation check must come before the move so the car never
    /// steers toward a waypoint it has already reached.
    /// </summary>
    private void CheckForwardGrass()
    {
        // A 0.25-radius sphere around the car's pivot, tested against both the Grass and Box
        // layers in one query.
        Collider[] cols1 = Physics.OverlapSphere(m_Transform.position, 0.25f, 1<<LayerMask.NameToLayer("Grass")|1<<LayerMask.NameToLayer("Box"));
        if (cols1.Length > 0)
        {
            for (int i = 0; i < cols1.Length; i++)
            {
                if (cols1[i].tag =="Box")
                {
                    TMonoSingleton<GameCtrl>.S.GetBox();
                }
                else
                {
                    // The coin amount is the grass object's child count at the moment it is
                    // collected.
                    TMonoSingleton<GameCtrl>.S.AddCoin(cols1[i].transform.childCount, m_Transform);
                    // If the grass's last child holds anything, its first grandchild is hidden and
                    // moved under GrassSkill003Root before the grass itself is retired.
                    if (cols1[i].transform.GetChild(cols1[i].transform.childCount - 1).childCount > 0)
                    {
                        cols1[i].transform.GetChild(cols1[i].transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                        cols1[i].transform.GetChild(cols1[i].transform.childCount - 1).GetChild(0).SetParent(TMonoSingleton<GameCtrl>.S.GrassSkill003Root.transform);
                    }
                    // The grass is hidden and reparented under DeathGrass instead of being
                    // destroyed.
                    cols1[i].transform.gameObject.SetActive(false);
                    cols1[i].transform.SetParent(TMonoSingleton<GameCtrl>.S.DeathGrass.transform);
                }

            }

            // At most one cut sound every 0.5 seconds, however many objects are hit.
            if (Time.time - CutSoundLastTime >= 0.5f)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("GrassV");
                CutSoundLastTime = Time.time;
            }
            // A pooled effect is detached from its root to play here, then handed back and hidden
            // by the one-second callback below.
            GameObject Effect = TMonoSingleton<GameCtrl>.S.GetGrassEffect();
            Effect.SetActive(true);
            Effect.transform.GetChild(effectIndex).GetComponent<ParticleSystem>().collision.SetPlane(0, TMonoSingleton<GameCtrl>.S.Floor.transform.GetChild(0).transform);
            Effect.transform.position = m_Transform.position + Vector3.up * 0.5f;
            Effect.transform.SetParent(null);
            new ProcessFunction(1f, () =>
            {
                Effect.transform.SetParent(TMonoSingleton<GameCtrl>.S.GrassEffectRoot.transform);
                for (int i = 0; i < Effect.transform.childCount; i++)
                {
                    Effect.transform.GetChild(i).gameObject.SetActive(false);
                }
            
                Effect.SetActive(false);
            });
        }

        // The forward raycast runs at most every 0.1 seconds; between casts, TempSpeed keeps its
        // last value.
        if (Time.time - LastRayCheckTime > 0.1f)
        {
            // The ray starts at the model's first child, the same child SetTexture may hide; an
            // inactive transform still reports its position.
            ForwardRay = new Ray(m_Transform.GetChild(0).position, m_Transform.forward);
            Debug.DrawRay(ForwardRay.origin, ForwardRay.direction, Color.blue);

            if (Physics.Raycast(ForwardRay, out hit, 100f,1<<LayerMask.NameToLayer("Grass")))
            {
                // Grass more than 2 units ahead, or none within 100, keeps cruise speed 3.6;
                // closer grass drops TempSpeed to 0 so the car slows to MoveSpeed.
                if (hit.distance > 2)
                {
                    TempSpeed = 10 * GrassSpacing;
                }
                // 这种情况是前方有草且速度已经减至0
                else
                {
                    TempSpeed = 0;
                }
            }
            else
            {
                TempSpeed = 10 * GrassSpacing;
            }

            LastRayCheckTime = Time.time;
        }


        RotationCheck();

        // Example: with MoveSpeed 3.24 the car runs at 3.6 on open road and 3.24 near grass; if
        // MoveSpeed is 0, it stalls in front of grass until that grass is gone.
        float WorkSpeed = Mathf.Max(TempSpeed,MoveSpeed);
            
            Vector3 Direction = (NextPos - m_Transform.position).normalized;
            m_Transform.position +=Direction * WorkSpeed* Time.deltaTime;
            m_Transform.forward = Direction;
    }

    /// <summary>
    /// Runs each frame but acts only on arrival within 0.1 units of NextPos.
    /// </summary>
    private void RotationCheck()
    {
        if (Vector3.Distance(m_Transform.position,NextPos) <= 0.1f)
        {
            isRotation = true;
            int Next = 0;
            Disindex++;
            // Waypoint k is reached on arrival k, which sets Disindex to k and targets child k+1.
            Next = Disindex + 1;

            // Arriving at child 36 gives Next = min(37, 36) = 36, and a Disindex of 37 would wrap
            // Next to 0; RoadRoot therefore needs at least 37 children.
            if (Disindex == 37)
            {
                Next = 0;
            }
            Next = Mathf.Min(Next, 36);
            NextPos = RoadRoot.transform.GetChild(Next).position;
            CurDis = Vector3.Distance(RoadRoot.transform.GetChild(Disindex).position, RoadRoot.transform.GetChild(Next).position);
            // Wraps Index from 7 back to 1 so NextDir is never read past its end.
            if (Index >= NextDir.Count )
            {
                Index = 1;
            }

            // 36个转向完毕后回到草地起始位置
            if (IndexALL >= 35 && TMonoSingleton<GameCtrl>.S.GrassRoot.transform.childCount > 0)
            {
                Index = 1;
                IndexALL = 0;
                LastRotation = new Vector3(0,45,0);
                Init();
                Start();
                isRotation = false;
                return;
            }
            LastPos = m_Transform.position;
            LastRotation = m_Transform.forward;
                LastRotation = NextDir[Index];
                Index++;
            IndexALL++;
            isRotation = false;

        }
    }
}
}
