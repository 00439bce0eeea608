/*
 * Fades a character's renderers in or out over two seconds by rewriting the alpha of every
 * `_Color` and `_OutlineColor` material property it finds. Start classifies the object once, by
 * which component it carries: avatar status, NPC animation, bus move controller, or none of these.
 * That class sets the alpha scale and picks which container removes the object after a fade-out.
 * Appear and Delete each set a flag and reset the shared timer, and Update then drives the fade.
 * Update checks the appear flag first, so a fade-in takes priority over a fade-out.
 */
using UnityEngine;

public class AppearEffect : MonoBehaviour
{
    /// <summary>
    /// Holds an `eCharacterType` value as an int and is set only in Start. Before Start runs it is
    /// 0, which is `eNPC`.
    /// </summary>
    private int iType;

    private bool bAppear,bDelete;
    /// <summary>
    /// Shared by both fades and counts down from 2 seconds.
    /// </summary>
    private float fTimer;

    private enum eCharacterType
    {
        eNPC = 0,
        eUSER,
        eBUS,
        eNANO,
    };

    // Use this for initialization
    void Start()
    {
        // The order of checks matters: an object carrying both `cnAvatarStatus` and `NpcAnimation`
        // is classed as a user.
        if (GetComponent(typeof(cnAvatarStatus)))
        {
            iType = (int)eCharacterType.eUSER;
        }
        else if (GetComponent(typeof(NpcAnimation)))
        {
            iType = (int)eCharacterType.eNPC;
        }
        else if (GetComponent(typeof(cnBusMoveController)))
        {
            iType = (int)eCharacterType.eBUS;
        }
        else
        {
            iType = (int)eCharacterType.eNANO;
        }
    }

    //-----------------------Appear------------------------
    public void Appear()
    {
        bAppear = true;
        // `bDelete` is not cleared here. If a fade-out was running, it resumes once the fade-in
        // ends, with the timer already at 0.
        fTimer = 2.0f;

        // Sets alpha to 0 at once, so the character is hidden before the first Update runs.
        ApearFunc(0.0f);
    }

    //-----------------------Delete------------------------
    public void Delete()
    {
        bDelete = true;
        // Alpha is not changed here. The next Update sets it to `fTimer` × 0.5, which is just
        // under 1.
        fTimer = 2.0f;
    }

    //-----------------------ApearFunc---------------------
    void ApearFunc(float fAlpha)
    {
        // 버스인지 아닌지
        if (iType != (int)eCharacterType.eBUS)
        {
            // Non-bus alphas are halved. The fade-in's final value of 2.0 becomes 1.0, and a
            // mid-fade 0.5 becomes 0.25. A bus gets the raw value, so its `_Color` alpha ends at
            // 2.0.
            fAlpha = fAlpha * 0.5f;
        }

        Component[] rendererList = GetComponentsInChildren(typeof(Renderer));
        foreach (Renderer rend in rendererList)
        {
            {
                if (rend.material.HasProperty("_Color") == true)
                {
                    Color col = rend.material.GetColor("_Color");
                    col.a = fAlpha;
                    rend.material.SetColor("_Color", col);
                }
                if (rend.material.HasProperty("_OutlineColor") == true)
                {
                    Color col = rend.material.GetColor("_OutlineColor");
                    // The outline alpha is capped at 1, because a bus fade-in reaches 2.0.
                    col.a = Mathf.Min(1.0f, fAlpha);
                    rend.material.SetColor("_OutlineColor", col);
                }
                foreach (Material material in rend.materials)
                {
                    if (material.HasProperty("_Color") == true)
                    {
                        Color col = material.GetColor("_Color");
                        col.a = fAlpha;
                        material.SetColor("_Color", col);
                    }
                    if (material.HasProperty("_OutlineColor") == true)
                    {
                        Color col = material.GetColor("_OutlineColor");
                        col.a = Mathf.Min(1.0f, fAlpha);
                        material.SetColor("_OutlineColor", col);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //-----------------------Appear------------------------
        if (bAppear)
        {
            fTimer -= Time.deltaTime;
            // At `fTimer` 2 the alpha is 0, at 1 it is 0.5, and it approaches 1 as the timer runs
            // out.
            float fAlpha = 1.0f - fTimer * 0.5f;

            if (fTimer <= 0.0f)
            {
                fTimer = 0.0f;
                bAppear = false;

                // Set to 2.0 so that, after the halving in `ApearFunc`, non-bus characters finish
                // at exactly 1.0.
                fAlpha = 2.0f;
            }

            ApearFunc(fAlpha);
        }
        //-----------------------Delete------------------------
        else if (bDelete)
        {
            fTimer -= Time.deltaTime;
            if (fTimer <= 0.0f)
            {
                fTimer = 0.0f;
                bAppear = false;

                // The id comes from the `Status` component. The fallback type matches no branch,
                // so no container is asked to remove it.
                Status st = GetComponent(typeof(Status)) as Status;
                if (iType == (int)eCharacterType.eNPC)
                {
                    NpcContainer.DeleteNpc(st.iID);
                }
                else if (iType == (int)eCharacterType.eUSER)
                {
                    UserContainer.DeletePlayer(st.iID);
                }
                else if (iType == (int)eCharacterType.eBUS)
                {
                    cnBusMoveController BusController = GetComponent(typeof(cnBusMoveController)) as cnBusMoveController;
                    cnBusContainer.DeleteBus(BusController.iD);
                }

                // Returning here skips the alpha update on the frame the removal is requested.
                return;
            }

            // Falls from just under 1 toward 0 over two seconds, and is halved again for non-bus
            // characters.
            float fAlpha = fTimer * 0.5f;

           
            ApearFunc(fAlpha);
        }
    }
}
