/*
 * A pooled cutting projectile owned by a Shooter. Each CheckUpdate finds grass and boxes within
 * radius R, awards coins per ply removed, retires emptied grass under DeathGrass and plays
 * throttled sound, burst and coin-flight effects. In normal mode it carries a Power budget that
 * each cut spends at CurGrassS per ply, and Stop hands it back to the Shooter once the budget
 * falls below one ply's cost. In AllCut mode it removes one ply per hit and is never stopped by
 * this check.
 */
using UnityEngine;
using Ixberex;
using SydaTia.Game;

namespace SydaTia.Game
{
public class cut
{
    public bool IsMain = false;
    public GameObject m_Model;
    public Transform Transform;
    public Rigidbody Rig;

    private Vector3 Target=Vector3.zero;

    public float R;

    private float LastTime = 0f;

    private int EffectCount;
    private int EffectCoinLimit;

    private int EffectIndex;

    private BigInteger Power;
    BigInteger CurCut;

    private Shooter Own;

    BigInteger CurGrassS=0;

    private bool AllCut = false;

    /// <summary>
    /// Takes an existing model rather than instantiating one and places it at pos; setting LastTime
    /// to now delays the first cut sound by 0.1 seconds.
    /// </summary>
    public cut(bool IsAllCut,int effectindex,GameObject model,string ID, Shooter own,BigInteger power,bool isMain = false,Vector3 pos= new Vector3())
    {
        AllCut = IsAllCut;
        Power = power;
        EffectCoinLimit = EffectCount = 0;
        EffectIndex = effectindex;
        IsMain = isMain;
        Own = own;
        R =0.2125f;
        m_Model = model;

        Transform = m_Model.transform;
        m_Model.transform.position = pos;
        Rig = m_Model.GetComponent<Rigidbody>();
        LastTime = Time.time;
    }

    /// <summary>
    /// Halts the rigidbody, hides the model and returns this object to its Shooter.
    /// </summary>
    public void Stop()
    {
        Rig.velocity = Vector3.zero;
  
        m_Model.SetActive(false);
        Own.ReBack(this);
    }

    public void CheckUpdate()
    {
        // Unity's overloaded == also treats a destroyed transform as null, so a destroyed model
        // ends the check here.
        if (Transform==null)
        {
        return;
        }

        Collider[] detects = Physics.OverlapSphere(Transform.position, R,1<<LayerMask.NameToLayer("Grass")|1<<LayerMask.NameToLayer("Box"));
        // At most one sound per 0.1 seconds, however many objects overlap.
        if (detects.Length > 0 & Time.time - LastTime >= 0.1f)
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("GrassV");
            LastTime = Time.time;
        }
        for (int i = 0; i < detects.Length; i++)
        {
                // A box ends the whole check for this frame, so any other overlaps wait until the
                // next call.
                if (detects[i].gameObject.tag == "Box")
                {
                    TMonoSingleton<GameCtrl>.S.GetBox();
                    return;
                }

                // AllCut costs no Power: each grass hit gives one coin and, if the grass still has
                // children, hides its first child and lowers PliesCount by one.
                if(AllCut)
                {
                    CurCut = 1;
                    for (int k = 0; k < CurCut; k++)
                    {
                            TMonoSingleton<GameCtrl>.S.AddCoin(1,Transform);
                            if (detects[i].transform.childCount > 0)
                        {
                            detects[i].transform.GetChild(0).transform.gameObject.SetActive(false);
                            detects[i].GetComponent<GrassPlies>().PliesCount -= 1;
                        }
                    }
                }
                else
                {
                // CurGrassS is refreshed only in this branch, so in AllCut mode it stays 0.
                CurGrassS = TMonoSingleton<GameCtrl>.S.CurGrassStrength;
                int Count = detects[i].GetComponent<GrassPlies>().PliesCount;
                BigInteger Temp = BigInteger.ToInt64(Power) /CurGrassS;
                // C# precedence applies the division before ^.
                BigInteger Temp2 = Temp ^ new BigInteger(4L) / new BigInteger(10L);
                // Takes the smaller of the computed cut count and the plies left. For example, a
                // Temp2 of 5 with 3 plies left cuts 3, and with Power 100 and strength 10 the
                // budget drops to 70.
                CurCut = Temp2 >= Count ? Count : Temp2;
                    if (CurCut <= 0)
                    {
                        TMonoSingleton<GameCtrl>.S.TipToLevelUp2Atr();
                    }

                    Power -= CurCut * CurGrassS;
                    for (int k = 0; k < CurCut; k++)
                    {
                    TMonoSingleton<GameCtrl>.S.AddCoin(1,Transform);
                    detects[i].GetComponent<GrassPlies>().PliesCount -= 1;
                    
                }
            }
           if (detects[i].GetComponent<GrassPlies>().PliesCount <= 0)
           {
                // Both counters start at 0, so the first emptied grass shows both effects; after
                // that, the burst repeats every 3rd emptied grass and the coin flight every 5th.
                EffectCount -= 1;
                EffectCoinLimit -= 1;
                if (EffectCoinLimit <= 0)
                {
                    EffectCoinLimit = 5;
                    GameObject CoinShow = TMonoSingleton<GameCtrl>.S.GetCoinShowEffect();
                    CoinShow.SetActive(true);
                    Vector3 Target = detects[i].transform.position + Vector3.up * 0.5f;
                    CoinShow.transform.position = Target;
                    Vector3 Start = Target;
                    CoinShow.transform.SetParent(null);
                    // The coin effect flies from above the grass to this fixed world point and is
                    // then returned to CoinShowEffectRoot.
                    Vector3 End = new Vector3(-0.38f, 5.82f, -7.55f);
                    new ProcessFunction(0f, 0f, 1f, 1f, (float progress) =>
                    {
                        CoinShow.transform.position = Vector3.Lerp(Start, End, progress);
                    }, () =>
                    {
                        CoinShow.transform.SetParent(TMonoSingleton<GameCtrl>.S.CoinShowEffectRoot.transform);
                        CoinShow.SetActive(false);
                    });

                }



                if (EffectCount <= 0)
                {
                    EffectCount = 3;
                    GameObject Effect = TMonoSingleton<GameCtrl>.S.GetGrassEffect();
                    Effect.SetActive(true);
                    Effect.transform.position = detects[i].transform.position + Vector3.up * 0.5f;

                    Effect.transform.SetParent(null);
                    new ProcessFunction(1f, () =>
                    {
                        Effect.transform.SetParent(TMonoSingleton<GameCtrl>.S.GrassEffectRoot.transform);
                        for (int j = 0; j < Effect.transform.childCount; j++)
                        {
                            Effect.transform.GetChild(j).gameObject.SetActive(false);
                        }

                        Effect.SetActive(false);
                    });
                }

                 // Emptied grass is hidden and reparented under DeathGrass instead of being
                 // destroyed.
                 detects[i].transform.gameObject.SetActive(false);
                detects[i].transform.SetParent(TMonoSingleton<GameCtrl>.S.DeathGrass.transform);
            }
            // Checked after each object, so a projectile that can no longer pay for one ply stops
            // before touching the next overlap.
            if (Power < CurGrassS && !AllCut)
            {
                 Stop();
                 break;
            }

        }

    }


}
}
