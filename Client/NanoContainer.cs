/*
 * Keeps the one nano object that goes with this avatar and passes calls through to it. AddNano is
 * the entry point: an ID of -1 plays a dismiss voice and effect and hides the nano, 0 sends it a
 * withdraw message, and any other ID destroys the old instance and instantiates m_pNanoPrefab in
 * its place. The new instance's move, animation and status components are cached in three private
 * fields. The other public methods forward to those caches and do nothing while the caches are
 * null, which is the state after a dismiss or withdraw.
 */
using System.Collections;
using UnityEngine;
using System.Runtime;
using System;

public class NanoContainer : MonoBehaviour
{

    public Transform m_pNanoPrefab;
    /// <summary>
    /// Still points at the hidden or withdrawn object after the caches are cleared, so the next
    /// equip can destroy it; check the caches, not this field, to know whether a nano is active.
    /// </summary>
    public Transform m_pCurNano;

    private NanoMoveController pCurNanoMove;
    private NanoAnimation pCurNanoAnimation;
    private Status pCurNanoStatus;

    // 나노 스킬, ID
    public int m_iNanoSkill;
    public int m_iNanoID;
    public int m_iStamina;
    public string SkillName;
    
    void Start ()
	{
	}
    // Need Status
    public void SetCurrentStamina(int iStamina)
    {
        // With no cached status nothing changes, not even m_iStamina, so a stamina set while no
        // nano is active is lost.
        if (pCurNanoStatus)
        {
            pCurNanoStatus.iCurHP = iStamina;
            m_iStamina = iStamina;
        }
    }

    // Need Status
    public void SetCurrentStamina(int iID, int iStamina)
    {
        // The ID check drops updates meant for a nano other than the one now spawned.
        if (pCurNanoStatus && pCurNanoStatus.iID == iID)
        {
            pCurNanoStatus.iCurHP = iStamina;
            m_iStamina = iStamina;
        }
    }

    public int GetStyle()
    {
        if (pCurNanoStatus)
        {
            return pCurNanoStatus.iStyle;
        }
        // -1 matches the style AddNano gives the avatar when no nano is equipped.
        return -1;
    }

    public void SkillAnimation()
    {
        if (pCurNanoAnimation)
        {
            pCurNanoAnimation.Skill();
        }
    }

    public IEnumerator LoadEffect(int iNum, Vector3 pos, Quaternion qR)
    {
        AssetBundleRequest preload = EffectController.PreloadEffect(iNum);
        // A null request skips the wait; otherwise the loop yields one frame at a time until the
        // bundle request is done, so the instantiate below never runs on an unfinished load.
        while (preload != null && preload.isDone == false)
            yield return 0;

        GameObject pNewEffect = EffectController.InstantiateEffect(iNum, pos, qR);
    }

    // iPriority는 EffectController.InstantiateEffect()에 정의되어있다.
    public IEnumerator LoadEffectPriority(int iNum, Vector3 pos, Quaternion qR, int iPriority)
    {
        AssetBundleRequest preload = EffectController.PreloadEffect(iNum);
        while (preload != null && preload.isDone == false)
            yield return 0;

        GameObject pNewEffect = EffectController.InstantiateEffect(iNum, pos, qR, iPriority);
    }
    
    /// <summary>
    /// Loads a voice clip by asset name and plays it from a new GameObject at the avatar's
    /// position. Unity runs a started coroutine up to its first yield at once, so the animation
    /// model is read before AddNano clears pCurNanoAnimation just after starting this coroutine.
    /// </summary>
    IEnumerator VOLoad(string name)
    {
        // vo 재생중이면 현 vo 재생이 끝난후 정책 변경.
        AnimationEventHandler pEventHandler = pCurNanoAnimation.pModel.GetComponent(typeof(AnimationEventHandler)) as AnimationEventHandler;
        // Delays the new clip by the time left on the voice already playing, e.g. a 3.0 s clip at
        // 1.2 s waits 1.8 s, so the two voices do not overlap.
        if (pEventHandler && pEventHandler.currentVO && pEventHandler.currentVO.audio.isPlaying)
        { 
            yield return new WaitForSeconds(pEventHandler.currentVO.audio.clip.length - pEventHandler.currentVO.audio.time);
        }

        AssetLoader.ResultHolder result = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(name, typeof(AudioClip), result);

        if (result.result == null)
        {
            yield break;
        }

        GameObject pVOSound = new GameObject("VOSound " + name);
        pVOSound.AddComponent(typeof(AudioSource));
        pVOSound.tag = "VoiceSound";
        pVOSound.audio.playOnAwake = false;
        pVOSound.audio.loop = false;
        pVOSound.AddComponent(typeof(SoundShotManager));
        pVOSound.transform.position = transform.position;
        pVOSound.audio.volume = cnOption.soundOption.GetVOVolume();
        pVOSound.audio.rolloffFactor = .1f;
         
        pVOSound.audio.clip = (AudioClip)result.result;
        pVOSound.audio.Play();

        SoundShotManager pSSM = pVOSound.GetComponent(typeof(SoundShotManager)) as SoundShotManager;
        if (pSSM)
        {
            pSSM.bPlay = true;
        }

        SoundUtil.IncSndCount(pVOSound);
    }

    // Call From Avatar, 아바타의 경우 unequip으로 호출된다.
    public void AddNano(sNanoInfo Info)
    {
        // 나노의 스타일
        Status pStatus = this.GetComponent(typeof(Status)) as Status;
        // Style is reset before any branch, so dismiss and withdraw both leave the avatar at -1;
        // only a completed equip writes a new style at the end.
        pStatus.iStyle = -1;

        m_iNanoSkill	= 0;
        m_iNanoID		= Info.iNanoID;
        m_iStamina		= 0;

        if (Info.iNanoID == -1)
        {
            // 해제된다.
            if (m_pCurNano == null)
            {
                return;
            }

            // unequip VO 재생
            if (pCurNanoMove && pCurNanoMove.m_pStringData != null && SoundUtil.IsPlayable(transform.position))
            {
                // Range(int, int) excludes its upper bound, so iRandom is 1, 2 or 3 and picks one
                // of three clips ending in 01 to 03.
                int iRandom = UnityEngine.Random.Range(0, 3) + 1;
                // The table manager answers through the event: slot 0 carries the name index in
                // and, after SendEvent, the name string used in the clip path.
                cnEvent Eve = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetEngNanoNameData);
                Eve[0] = pCurNanoMove.m_pTable.m_iNanoName;
                Eve[1] = null;
                cnEvent.SendEvent(Eve);
                StartCoroutine(VOLoad("sound/" + (string)Eve[0] + "_NanDismiss0" + iRandom + ".wav"));
            }
			
			if(m_pCurNano != null)
			{
				cnOwnAvatarStatus ownStatus = this.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				// The local avatar, marked by cnOwnAvatarStatus, gets the effect without a
				// priority and other avatars use priority 2, the same split as the SetParent
				// argument on equip.
				if (ownStatus != null)
				{
	                StartCoroutine(LoadEffect(10, m_pCurNano.position, m_pCurNano.rotation));
				}
				else
				{
	                StartCoroutine(LoadEffectPriority(10, m_pCurNano.position, m_pCurNano.rotation, 2));
				}

				m_pCurNano.SendMessage( "Hide" );
			}
            
            pCurNanoStatus = null;
            pCurNanoAnimation = null;
            pCurNanoMove = null;
            return;
        }

        // ID 0 plays no voice or effect; the nano object gets the withdraw message and stays
        // referenced.
        if (Info.iNanoID == 0)
        {
            if (m_pCurNano != null)
            {
                m_pCurNano.SendMessage("Withdraw");
            }

            pCurNanoStatus = null;
            pCurNanoAnimation = null;
            pCurNanoMove = null;
            return;
        }

        if (m_pCurNano != null)
        {
            Destroy(m_pCurNano.gameObject); // ownable controller.
        }

        m_iNanoSkill = Info.iNanoSkillID;
        m_iStamina = Info.iNanoStamina;

        m_pCurNano = (Transform)Instantiate(
            m_pNanoPrefab,
            transform.position,
            transform.rotation);
        
        // The prefab must carry NanoMoveController, since SetType and the calls after it use
        // pCurNanoMove without a null check.
        pCurNanoMove = m_pCurNano.GetComponent(typeof(NanoMoveController)) as NanoMoveController;
        pCurNanoAnimation = m_pCurNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
        pCurNanoStatus = m_pCurNano.GetComponent(typeof(Status)) as Status;

        pCurNanoMove.SetType(Info);

        // cnOwnAvatarStatus이 붙어있으면 로컬 아바타 나노
        cnOwnAvatarStatus ownAvatarStatus = this.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        if (ownAvatarStatus != null)
        {
            pCurNanoMove.SetParent(this.transform, 0);
        }
        else
        {
            pCurNanoMove.SetParent(this.transform, 2);
        }

        pCurNanoMove.Call();

        // 나노의 스타일
        if (pStatus)
        {
            pStatus.iStyle = pCurNanoMove.m_pTable.m_iStyle;
        }

    }

    // Animation
    public void SetEmote(int iAni)
    {
        // Checks the transform and the animation cache, which is cleared on dismiss or withdraw.
        if (m_pCurNano && pCurNanoAnimation)
        {
            pCurNanoAnimation.SetEmote(iAni);
        }
    }

    /// <summary>
    /// Checks the current nano's three tune slots in order. For each slot whose tune grants the
    /// equipped skill m_iNanoSkill, it stores the tune name and selects skill animation 11, 12 or
    /// 13 for slot 0, 1 or 2, and a passive call also sets the passive animation. A later matching
    /// slot overrides an earlier one: m_iTune = {0, 7, 4} with tunes 7 and 4 both granting the
    /// skill ends at 13. A tune index of 0 or above the tune string count is skipped.
    /// </summary>
    public void SetPassiveSkill( bool bPassive )
    {
        if (pCurNanoMove == null)
        {
            return;
        }

        NanoTableScript pNanoTable = (NanoTableScript)TableContainer.GetTable( 9 );

        if ((pCurNanoMove.m_pTable.m_iTune[0] > 0) &&
            (pCurNanoMove.m_pTable.m_iTune[0] <= pNanoTable.m_pNanoTuneStringData.Length))
        {
            NanoTuneElement pTemp = pNanoTable.m_pNanoTuneData[ pCurNanoMove.m_pTable.m_iTune[0] ];
            if (pTemp.m_iSkillID == m_iNanoSkill)
            {
                this.SkillName = pNanoTable.m_pNanoTuneStringData[ pTemp.m_iTuneName ].m_strName;

                if (bPassive == true)
                {
                    pCurNanoAnimation.iPassiveSkill = 11;
                }

                pCurNanoAnimation.iSkillAni = 11;
            }
        }

        if ((pCurNanoMove.m_pTable.m_iTune[1] > 0) &&
            (pCurNanoMove.m_pTable.m_iTune[1] <= pNanoTable.m_pNanoTuneStringData.Length))
        {
            NanoTuneElement pTemp = pNanoTable.m_pNanoTuneData[ pCurNanoMove.m_pTable.m_iTune[1] ];
            if (pTemp.m_iSkillID == m_iNanoSkill)
            {
                this.SkillName = pNanoTable.m_pNanoTuneStringData[ pTemp.m_iTuneName ].m_strName;

                if (bPassive == true)
                {
                    pCurNanoAnimation.iPassiveSkill = 12;
                }

                pCurNanoAnimation.iSkillAni = 12;
            }
        }

        if ((pCurNanoMove.m_pTable.m_iTune[2] > 0) &&
            (pCurNanoMove.m_pTable.m_iTune[2] <= pNanoTable.m_pNanoTuneStringData.Length))
        {
            NanoTuneElement pTemp = pNanoTable.m_pNanoTuneData[ pCurNanoMove.m_pTable.m_iTune[2] ];
            if (pTemp.m_iSkillID == m_iNanoSkill)
            {
                this.SkillName = pNanoTable.m_pNanoTuneStringData[ pTemp.m_iTuneName ].m_strName;

                if (bPassive == true)
                {
                    pCurNanoAnimation.iPassiveSkill = 13;
                }

                pCurNanoAnimation.iSkillAni = 13;
            }
        }
    }

    public NanoElement GetNanoTable()
    {
        // Null when no nano is active, including after dismiss or withdraw, because pCurNanoMove
        // is cleared then.
        if (m_pCurNano && pCurNanoMove)
        {
            return pCurNanoMove.m_pTable;
        }
		return null;
    }

    // Animation
    public void RPSDamage(int iType)
    {
        if (m_pCurNano == null)
        {
            return;
        }
        if (pCurNanoAnimation == null)
        {
            return;
        }
        // 1 plays tie, 2 win and 3 lose, each with its sound at the SFX volume; any other value
        // does nothing.
        switch (iType)
        {
            case 1:
                pCurNanoAnimation.Tie();
                SoundUtil.PlaySoundAtPoint("sound/TieEffect.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
                break;
            case 2:
                pCurNanoAnimation.Win();
                SoundUtil.PlaySoundAtPoint("sound/WinEffect.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
                break;
            case 3:
                pCurNanoAnimation.Lose();
                SoundUtil.PlaySoundAtPoint("sound/LoseEffect.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
                break;
        }
    }

    public void MapLoadComplet()
    {
        if (pCurNanoMove != null)
        {
            pCurNanoMove.RePos();
        }
    }

    void Update ()
    {
	}
	
	// 맵이 준비됐을 때 호출
	public void ForceUpdate ()
	{
        if (pCurNanoMove != null)
		{
            pCurNanoMove.ForceUpdate();
		}
	}
}
