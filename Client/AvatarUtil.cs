/*
 * Static helpers for scene objects, item icons, bullets, NPC voice lines and item text. Direction
 * helpers turn a clamped input step into a DirNum and a DirNum into a ground-plane vector, using
 * three static tables that must stay in step with the enum's order. The icon helpers build the
 * same "<prefix>_NN" file name from an IconElement, then return it, load it from "Icons/" or ask
 * for it to be preloaded, and GetEquipIconElement finds that IconElement by first reading an
 * item's row and then its icon row. MakeBullet overloads fill a BulletGenData and hand it to
 * BulletContainer.Add, and GetItemString builds tooltip lines from tables fetched through cnEvent
 * messages. Sorting and bullet helpers read the Status component on each Transform, and the only
 * shared state is the static tables and one comparer instance.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static and the class has no instance state, so callers use it without creating
/// an object.
/// </summary>
public class AvatarUtil
{
    /// <summary>
    /// Orders Transforms by the fDistance of their Status component, smallest first, for
    /// ArrayList.Sort.
    /// </summary>
    private class DistanceCompare : IComparer
    {
        public DistanceCompare()
        {
        }

        /// <summary>
        /// Each argument must be a Transform, or the cast throws InvalidCastException; a Transform
        /// with no Status gives null, and reading fDistance on it then throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            Transform xx = (Transform)x;
            Transform yy = (Transform)y;

            Status xStatus = xx.GetComponent(typeof(Status)) as Status;
            Status yStatus = yy.GetComponent(typeof(Status)) as Status;

            // float.CompareTo returns a negative value when x is nearer, so the sorted list runs
            // from nearest to farthest.
            return xStatus.fDistance.CompareTo(yStatus.fDistance);
        }
    }

    /// <summary>
    /// The numeric order matters: NONE through RIGHTUP are 0 to 8 and index directly into
    /// g_DirToVertical and g_DirToHorizontal, so reordering or inserting a member breaks both
    /// tables.
    /// </summary>
    public enum DirNum
    {
        NONE = 0,
        UP,
        LEFTUP,
        LEFT,
        LEFTDOWN,
        DOWN,
        RIGHTDOWN,
        RIGHT,
        RIGHTUP,
    }

    /// <summary>
    /// Indexed as [y + 1, x + 1] with x and y in -1..1, so the first row is y = -1 and the first
    /// column is x = -1; for example x = -1, y = 0 reads row 1, column 0, which is RIGHT.
    /// </summary>
    private static int[,] g_KeyToDirNum = {
										{
											((int)DirNum.RIGHTDOWN),((int)DirNum.DOWN),((int)DirNum.LEFTDOWN)
										},
										{
											((int)DirNum.RIGHT),((int)DirNum.NONE),((int)DirNum.LEFT)
										},
										{
											((int)DirNum.RIGHTUP),((int)DirNum.UP),((int)DirNum.LEFTUP)
										},
};

    /// <summary>
    /// One entry per DirNum value in enum order; GetDirToVector negates it to get the z component,
    /// so UP (-1) becomes z = +1 and DOWN (+1) becomes z = -1.
    /// </summary>
    private static float[] g_DirToVertical = {
											   0, -1, -1, 0, 1, 1, 1, 0, -1
										 };

    /// <summary>
    /// One entry per DirNum value in enum order; GetDirToVector negates it to get the x component,
    /// so RIGHT (-1) becomes x = +1 and LEFT (+1) becomes x = -1.
    /// </summary>
    private static float[] g_DirToHorizontal = {
													0, 0, 1, 1, 1, 0, -1, -1, -1
												};

    /// <summary>
    /// A single comparer shared by every ArrayList sort; it keeps no state, so sharing it between
    /// calls is harmless.
    /// </summary>
    static DistanceCompare mycompare = new DistanceCompare();

    /// <summary>
    /// Reduces any integer step to a sign per axis and looks up the matching DirNum; feeding the
    /// result to GetDirToVector gives (-x, 0, y) for the clamped values, so x = 1, y = 1 gives
    /// LEFTUP and then (-1, 0, 1).
    /// </summary>
    public static int GetDirNum(int x, int y)
    {
        int iRet = 0;

        // Clamping to -1..1 before adding 1 keeps the index in 0..2, so any magnitude such as x =
        // 5 or x = -40 is treated as a single step.
        int ix = Mathf.Max(-1, Mathf.Min(1, x)) + 1;
        int iy = Mathf.Max(-1, Mathf.Min(1, y)) + 1;
        iRet = g_KeyToDirNum[iy, ix];

        return iRet;
    }

    /// <summary>
    /// iDir must be 0 to 8; any other value throws IndexOutOfRangeException. NONE gives the zero
    /// vector, and diagonals come out unnormalised with length about 1.41, for example RIGHTDOWN
    /// gives (1, 0, -1).
    /// </summary>
    public static Vector3 GetDirToVector(int iDir)
    {
        Vector3 vec;
        // The tables are stored with the opposite sign, so both components are negated here and y
        // is always 0 on the ground plane.
        vec.x = -g_DirToHorizontal[iDir];
        vec.y = 0;
        vec.z = -g_DirToVertical[iDir];

        return vec;
    }

    // base로 부터 정렬
    public static void SortAvatar(ArrayList sort)
    {
        // ArrayList.Sort is not stable, so Transforms with equal fDistance may come back in any
        // order relative to each other.
        sort.Sort(mycompare);
    }

    /// <summary>
    /// Sorts only the first max entries in place by ascending fDistance and leaves entries from
    /// index max onward untouched; a max of 0 or 1 does nothing. For distances [5, 2, 8], i = 0
    /// swaps 5 and 2, and no other pair is out of order, giving [2, 5, 8].
    /// </summary>
    public static void SortAvatar(Transform[] sort, int max)
    {
        // Each pass of i leaves the smallest remaining distance at sort[i], so after all passes
        // the first max entries are ordered.
        for ( int i = 0 ; i < max-1 ; i++ )
        {
            Transform t1 = sort[i];
            Status t1state = t1.GetComponent(typeof(Status)) as Status;
            for ( int j = i+1 ; j < max ; j++ )
            {
                // 비교할 대상이 큰 경우에는 바꾼다.
                Transform t2 = sort[j];
                Status t2state = t2.GetComponent(typeof(Status)) as Status;
                // The strict greater-than leaves equal distances where they are, so ties are not
                // swapped.
                if (t1state.fDistance > t2state.fDistance)
                {
                    Transform t3 = sort[i];
                    sort[i] = sort[j];
                    sort[j] = t3;
                    // After the swap, sort[i] holds the nearer object, and t1state must follow it
                    // so that the rest of this inner loop compares against the new smallest value;
                    // without this line later j would be compared with the displaced entry.
                    t1state = t2state;
                }
            }
        }
    }

    /// <summary>
    /// Applies the layer to the Transform and then, through recursion, to every descendant in
    /// depth-first order.
    /// </summary>
    public static void SetChildLayer(Transform tr, int layer)
    {
        tr.gameObject.layer = layer;

        for (int i = 0; i < tr.GetChildCount(); i++)
            SetChildLayer(tr.GetChild(i), layer);
    }

    /// <summary>
    /// Applies the same tag to the whole subtree in the same depth-first way as SetChildLayer.
    /// </summary>
    public static void SetChildTag(Transform tr,string tag)
    {
        tr.gameObject.tag = tag;

        for (int i = 0; i < tr.GetChildCount(); i++)
            SetChildTag(tr.GetChild(i), tag);
    }

    /// <summary>
    /// Returns the icon's file name without folder or extension, for example type WPNICON with
    /// number 7 gives "wpnicon_07"; a null element or an unlisted type is logged and gives an empty
    /// string.
    /// </summary>
    public static string GetIconName(IconElement pIconTable)
    {
        if (pIconTable == null)
        {
            Logger.Log("GetIconTexture IconElement Null");
            return "";
        }

        int num = pIconTable.m_iIconNumber;
        string path = "";
        switch (pIconTable.m_iIconType)
        {
            case (int)cnLocalize.eIconType.WPNICON:
                // The "00" format pads to at least two digits, so 7 becomes "07" while 123 stays
                // "123". The same type-to-prefix mapping is written out again in GetIconTexture
                // and PreLoadIcon, so a new icon type has to be added in all three.
                path = "wpnicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NANOICON:
                path = "nanoicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.SKILLICON:
                path = "skillicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.COSICON:
                path = "cosicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NPCICON:
                path = "npcicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NANOREADY_ICON:
                path = "nanoready_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.QUESTITEM_ICON:
                path = "questitemicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.GENERALITEM_ICON:
                path = "generalitemicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.MOB_ICON:
                path = "mobicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.FUSION_ICON:
                path = "fusionicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.HNPC_ICON:
                path = "hnpcicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.VEHICLE_ICON:
                path = "transport_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.VEHICLEIMAGE_ICON:
                path = "vehicle_" + num.ToString("00"); break;
            // Unlisted types return here before any path is used, so the caller can test for an
            // empty result.
            default:
                Logger.Log("icon name not " + pIconTable.m_iIconType);
                return "";
        }

        return path;
    }

    /// <summary>
    /// Builds the same name as GetIconName and loads it as a Texture; it returns null for a null
    /// element, for an unlisted type, or when the loaded object is not a Texture, since the result
    /// goes through "as".
    /// </summary>
    public static Texture GetIconTexture(IconElement pIconTable)
    {
        if (pIconTable == null)
        {
            Logger.Log("GetIconTexture IconElement Null");
            return null;
        }

        int num = pIconTable.m_iIconNumber;
        string path = "";
        switch (pIconTable.m_iIconType)
        {
            case (int)cnLocalize.eIconType.WPNICON:
                path = "wpnicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NANOICON:
                path = "nanoicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.SKILLICON:
                path = "skillicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.COSICON:
                path = "cosicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NPCICON:
                path = "npcicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NANOREADY_ICON:
                path = "nanoready_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.QUESTITEM_ICON:
                path = "questitemicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.GENERALITEM_ICON:
                path = "generalitemicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.MOB_ICON:
                path = "mobicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.FUSION_ICON:
                path = "fusionicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.HNPC_ICON:
                path = "hnpcicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.VEHICLE_ICON:
                path = "transport_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.VEHICLEIMAGE_ICON:
                path = "vehicle_" + num.ToString("00"); break;
            default:
                Logger.Log("icon name not " + pIconTable.m_iIconType);
                return null;
        }

        // The asset key is "Icons/" plus the name plus ".png", for example "Icons/wpnicon_07.png".
        return AssetLoader.Load("Icons/" + path + ".png", typeof(Texture)) as Texture;
    }

    /// <summary>
    /// Asks AssetLoader to preload the texture that GetIconTexture would later load with the same
    /// key, so calling this first lets the later load use the same asset.
    /// </summary>
    public static void PreLoadIcon(IconElement pIconTable)
    {
        // Unlike the two methods above, there is no null check here, so a null element throws
        // NullReferenceException on this line.
        int num = pIconTable.m_iIconNumber;
        string path = "";
        switch (pIconTable.m_iIconType)
        {
            case (int)cnLocalize.eIconType.WPNICON:
                path = "wpnicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NANOICON:
                path = "nanoicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.SKILLICON:
                path = "skillicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.COSICON:
                path = "cosicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NPCICON:
                path = "npcicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.NANOREADY_ICON:
                path = "nanoready_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.QUESTITEM_ICON:
                path = "questitemicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.GENERALITEM_ICON:
                path = "generalitemicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.MOB_ICON:
                path = "mobicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.FUSION_ICON:
                path = "fusionicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.HNPC_ICON:
                path = "hnpcicon_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.VEHICLE_ICON:
                path = "transport_" + num.ToString("00"); break;
            case (int)cnLocalize.eIconType.VEHICLEIMAGE_ICON:
                path = "vehicle_" + num.ToString("00"); break;
        }

        // The switch has no default branch, so for an unlisted type path stays empty and the
        // request goes out for "Icons/.png".
        AssetLoader.RequestPreload("Icons/" + path + ".png", typeof(Texture));
    }

    /// <summary>
    /// Works in two lookups: first it reads the item's own row to get an icon ID and notes which
    /// table and icon column to use, then it reads that icon row and returns it as an IconElement.
    /// Item types below 7 and vehicles use the equipment tables, other listed types use their own
    /// tables, and anything else falls back to the general item table.
    /// </summary>
    public static IconElement GetEquipIconElement(int iItemType, int iID, int iOpt)
    {
        cnEvent pEvent = null;
        IconElement rIconElement = null;

        int iTableNum = 0;
        int iColumn = 0;
        int iIconID = 0;

        // parts
        if ((iItemType < 7) || (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Vehicle))
        {
            // An item type below 7 that matches none of the cases leaves partsType at 0, and that
            // value is then passed to GetTableData as the table to read.
            int partsType = 0;
            switch (iItemType)
            {
                case (int)InventoryManagerScript.sItemType.eItemType_Hand:
                    partsType = (int)TableContainer.TableObject.WeaponItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_UpperBody:
                    partsType = (int)TableContainer.TableObject.ShirtsItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_Foot:
                    partsType = (int)TableContainer.TableObject.ShoesItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_LowerBody:
                    partsType = (int)TableContainer.TableObject.PantsItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_Face:
                    partsType = (int)TableContainer.TableObject.GlassItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_Head:
                    partsType = (int)TableContainer.TableObject.HatItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_Back:
                    partsType = (int)TableContainer.TableObject.BackItemTable;
                    break;
                case (int)InventoryManagerScript.sItemType.eItemType_Vehicle:
                    partsType = (int)TableContainer.TableObject.VehicleItemTable;
                    break;
            }

            // The upper 16 bits of iOpt hold an alternative part ID; for example iOpt = 0x00050003
            // gives partsID = 5.
            int partsID = (iOpt >> 16) & 0xFFFF;
            // The alternative part is used only when localized.combine is eUse and that ID is
            // positive; in every other case the row is looked up by iID.
            if ((localized.combine == eCombine.eUse) && (partsID > 0))
            {
            }
            else
            {
                partsID = iID;
            }

            // Column 0 is passed as the data column; if the lookup yields null, reading m_iIcon on
            // the next lines throws.
            ItemElement item = (ItemElement)TableContainer.GetTableData(partsType, 0, partsID);

            iTableNum = partsType;
            iColumn = (int)EquipmentItemTableScript.Type.Icon;
            iIconID = item.m_iIcon;
        }
        // weapon
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Nano)
        {
            // Nano and NanoTune both read m_iIcon1 from the same NanoTable row and differ only in
            // the icon column that is read afterwards.
            NanoElement pWeaponEle = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.NanoTable;
            iColumn = (int)NanoTableScript.Type.Icon;
            iIconID = pWeaponEle.m_iIcon1;
        }
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Quest)
        {
            QuestItemElement pQuestItemEle = (QuestItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.QuestItemTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.QuestItemTable;
            iColumn = (int)QuestItemTableScript.Type.Icon;
            iIconID = pQuestItemEle.m_iIcon;
        }
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Chest)
        {
            ChestItemElement pChestItemElement = (ChestItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChestItemTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.ChestItemTable;
            iColumn = (int)ChestItemTableScript.Type.Icon;
            iIconID = pChestItemElement.m_iIcon;
        }
        // bullet
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_NanoTune)
        {
            NanoElement pBulletEle = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.NanoTable;
            // TuneIcon instead of Icon is what makes a tune show a different picture from the nano
            // with the same ID.
            iColumn = (int)NanoTableScript.Type.TuneIcon;
            iIconID = pBulletEle.m_iIcon1;
        }
        // npc
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Npc)
        {
            NpcTableElement pNpcEle = (NpcTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.NpcTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.NpcTable;
            iColumn = (int)NpcTableScript.Type.Icon;
            iIconID = pNpcEle.m_iIcon1;
        }
        // skill
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Skill)
        {
            SkillElement pSkillEle = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.SkillTable;
            iColumn = (int)SkillTableScript.Type.Icon;
            iIconID = pSkillEle.m_iIcon;
        }
        //국가 뿌리기 보상 버프용 아이콘 읽기 추가
        else if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_SkillBuffEffect)
        {
            // The buff row is read from the Buff column of SkillTable rather than column 0, but
            // its icon is then looked up in the same skill Icon column as an ordinary skill.
            SkillBuffElement pSkillgBuff = (SkillBuffElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Buff, iID);

            iTableNum = (int)TableContainer.TableObject.SkillTable;
            iColumn = (int)SkillTableScript.Type.Icon;
            iIconID = pSkillgBuff.m_iBuffIcon;
        }
        else
        {
            // Every item type not matched above ends up here, so an unknown type is looked up by
            // iID in the general item table.
            GeneralItemElement pXItemEle = (GeneralItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.GeneralItemTable, 0, iID);

            iTableNum = (int)TableContainer.TableObject.GeneralItemTable;
            iColumn = (int)GeneralItemTableScript.Type.Icon;
            iIconID = pXItemEle.m_iIcon;
        }

        // The cast throws InvalidCastException if the icon column returns something other than an
        // IconElement.
        rIconElement = (IconElement)TableContainer.GetTableData(iTableNum, iColumn, iIconID);
        return rIconElement;

    }

    // OPEN_BETA_WIPI
    public static int GetItemTypeToSlotNumber(int iItemType)
    {
        // Vehicles use slot 8; every other item type is already its own slot number and is
        // returned unchanged.
        if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Vehicle)
        {
            return 8;
        }

        return iItemType;
    }


    /// <summary>
    /// Returns without doing anything if either end is missing. Otherwise it records both
    /// Transforms and, when present, the iStyle of each side's Status, with no damage number shown.
    /// </summary>
    public static void MakeBullet(Transform pSrc, Transform pTarget, int iBulletType, int priority)
    {
        if ((pSrc == null) || (pTarget == null))
            return;

        BulletGenData data = new BulletGenData();

        data.iBulletType = iBulletType;
        data.pSrcObject = pSrc;
        data.pDstObject = pTarget;
        data.m_bDamageNumber = false;
        data.m_iPriority = priority;
        // Unity's bool conversion on a Transform is false for null and for destroyed objects, so
        // the style fields are left at their defaults when a Status is missing.
        if (pSrc)
        {
            Status statuss = pSrc.GetComponent(typeof(Status)) as Status;
            if (statuss)
            {
                data.m_iSrcStyle = statuss.iStyle;
            }
        }
        if (pTarget)
        {
            Status statust = pTarget.GetComponent(typeof(Status)) as Status;
            if (statust)
            {
                data.m_iTargetStyle = statust.iStyle;
            }
        }
        // Only BulletContainer.Add acts on the data; this method just fills in the description.
        BulletContainer.Add(data);
    }

    /// <summary>
    /// Aims at a world position instead of an object, so pDstObject and both style fields are left
    /// unset.
    /// </summary>
    public static void MakeBullet(Transform pSrc, Vector3 kTarget, int iBulletType, int priority)
    {
        if (pSrc == null)
            return;

        BulletGenData data = new BulletGenData();

        data.iBulletType = iBulletType;
        data.pSrcObject = pSrc;
        data.kTargetPos = kTarget;
        data.m_bDamageNumber = false;
        data.m_iPriority = priority;
        BulletContainer.Add(data);
    }

    /// <summary>
    /// Same as the position overload, but it also records a damage type; the damage number flag
    /// stays false.
    /// </summary>
    public static void MakeBullet(Transform pSrc, Vector3 kTarget, int iBulletType, int iDamageType, int priority)
    {
        if (pSrc == null)
            return;

        BulletGenData data = new BulletGenData();

        data.iBulletType = iBulletType;
        data.pSrcObject = pSrc;
        data.kTargetPos = kTarget;
        data.m_bDamageNumber = false;
        data.m_iPriority = priority;
        data.m_iDamageType = iDamageType;
        BulletContainer.Add(data);

    }

    /// <summary>
    /// The only overload that turns on the damage number and passes a damage value. It does not
    /// copy the Status styles that the first overload copies.
    /// </summary>
    public static void MakeBullet(Transform pSrc, Transform pTarget, int iBulletType, int iDamageType, int iDamageValue, int priority)
    {
        if ((pSrc == null) || (pTarget == null))
            return;

        BulletGenData data = new BulletGenData();

        data.iBulletType = iBulletType;
        data.pSrcObject = pSrc;
        data.pDstObject = pTarget;
        // Setting this flag true, unlike every other overload, is what asks for iDamageValue to be
        // displayed.
        data.m_bDamageNumber = true;
        data.m_iDamageType = iDamageType;
        data.m_iDamageValue = iDamageValue;
        data.m_iPriority = priority;
        BulletContainer.Add(data);
    }


    /// <summary>
    /// Searches depth-first and checks the root before any child, returning the first Transform
    /// whose name matches, or null. For root "Body" with children "Arm" (which has child "hand")
    /// and "Hand", searching for "HAND" returns Arm's child, because the first child's subtree is
    /// searched before the next sibling.
    /// </summary>
    static public Transform FindObjectByName(Transform pRoot, String name)
    {
        if (pRoot == null)
            return null;

        // The third argument true makes the comparison ignore case.
        if (String.Compare(pRoot.name, name, true) == 0)
            return pRoot;

        // A match returned from a deeper call stops the loop at once, so later siblings are never
        // visited.
        for (int i = 0; i < pRoot.GetChildCount(); i++)
        {
            Transform ret = FindObjectByName(pRoot.GetChild(i), name);

            if (ret != null)
                return ret;
        }
        return null;

    }

    /// <summary>
    /// Picks a voice clip name from the NPC name and event type, adding a random suffix for most
    /// types, and plays it from the NPC, from the given Transform's position, or from the main
    /// camera.
    /// </summary>
    public static void CallVoicePlay(Transform tr, string npcName, eVoice type)
    {
        // Nothing is played while the voice option is off.
        if (!cnOption.soundOption.bVOVolume) return;
        // Names of length 0 or 1 return here; a null npcName throws on the Length read.
        if (npcName.Length <= 1) return;

        string strVoice = "";

        // For names with at least three underscore-separated parts, subNpcName keeps only the
        // first two, so "a_b_c" becomes "a_b"; shorter names are used whole. Each case below uses
        // either the full name or this shortened one.
        string[] strTemp = npcName.Split('_');
        string subNpcName = npcName;
        if (strTemp.Length >= 3)
        {
            subNpcName = strTemp[0] + "_" + strTemp[1];
        }

        switch (type)
        {
            case eVoice.Tutorial:
                strVoice = npcName + "_tut";
                break;
            case eVoice.NpcClick:
                // Random.Range with integers excludes the upper bound, so this gives 1 or 2
                // ("_greeting01" or "_greeting02"), while the Range(1, 4) calls below give 1, 2 or
                // 3.
                strVoice = npcName + "_greeting0" + UnityEngine.Random.Range(1, 3);
                break;
            case eVoice.NpcClick1:
                strVoice = subNpcName + "_qgreeting";
                break;
            case eVoice.CloseNpcUI:
                strVoice = subNpcName + "_farewell0" + UnityEngine.Random.Range(1, 4);
                break;
            case eVoice.QuestAcce:
                strVoice = subNpcName + "_goodluck0" + UnityEngine.Random.Range(1, 4);
                break;
            case eVoice.QuestEnd:
                strVoice = subNpcName + "_nicejob0" + UnityEngine.Random.Range(1, 4);
                break;
            // This case plays through SoundUtil.Playsound with the bare name, without the "VO/"
            // folder, the ".wav" extension or a position, and returns before the Transform-based
            // playback below.
            case eVoice.NanoComMessage:
                strVoice = subNpcName + "_CommOut0" + UnityEngine.Random.Range(1, 4);
                SoundUtil.Playsound(strVoice);
                return;
            case eVoice.QuestStartEscort:
                strVoice = npcName + "_laugh0" + UnityEngine.Random.Range(1, 4);
                break;
            case eVoice.WarpOK:
                strVoice = npcName + "_clickwarp0" + UnityEngine.Random.Range(1, 4);
                break;
            case eVoice.MoveOK:
                strVoice = npcName + "_clickmove0" + UnityEngine.Random.Range(1, 4);
                break;
            case eVoice.RaceStart:
                strVoice = npcName + "_clickstart0" + UnityEngine.Random.Range(1, 4);
                break;
            case eVoice.RaceEnd:
                strVoice = npcName + "_racefinished0" + UnityEngine.Random.Range(1, 4);
                break;
            // Unknown types return without playing anything.
            default:
                strVoice = "error";
                return;
        }

        // An NPC with a NpcMoveController plays the clip through its own PlayVO coroutine; any
        // other Transform gets a one-shot sound at its position using the voice volume setting.
        if (tr)
        {
            NpcMoveController npc = tr.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (npc)
            {
                npc.StartCoroutine(npc.PlayVO("VO/" + strVoice + ".wav"));
            }
            else
            {
                SoundUtil.PlaySoundAtPoint("VO/" + strVoice + ".wav", tr.position, "VoiceSound", false, cnOption.soundOption.GetVOVolume());
            }
        }
        else
        {
            // With no Transform the clip plays at the main camera's position; this needs a camera
            // tagged MainCamera, since Camera.main is otherwise null and the access throws.
            SoundUtil.PlaySoundAtPoint("VO/" + strVoice + ".wav", UnityEngine.Camera.main.transform.position, "VoiceSound", false, cnOption.soundOption.GetVOVolume());
        }

    }

    /// <summary>
    /// Replaces placeholders in order of appearance, one per entry in strlist. Each pass looks for
    /// the first "%d" and the first "%s" and replaces whichever comes earlier, or the only one
    /// found. For "%s has %d" with ["A", "3"], the first pass replaces "%s" to give "A has %d" and
    /// the second gives "A has 3".
    /// </summary>
    public static string PrintF(string outstr, string[] strlist)
    {
        // A null list returns the text unchanged; a null outstr with a non-null list throws on
        // IndexOf.
        if (strlist == null)
            return outstr;

        for (int i = 0; i < strlist.Length; i++)
        {
            string param = strlist[i];

            // iSindex holds the "%d" position and iDindex the "%s" position; either is -1 when
            // that placeholder is absent.
            int iSindex = outstr.IndexOf("%d");
            int iDindex = outstr.IndexOf("%s");
            // When neither placeholder remains, both indexes are -1, neither branch runs, and that
            // entry and all later ones are dropped. Each search starts again from the beginning,
            // so a "%d" or "%s" inside an inserted value is itself replaced by the next entry.
            if (iSindex > iDindex)
            {
                if (iDindex >= 0)
                {
                    string str1 = outstr.Substring(0, iDindex);
                    string str2 = outstr.Substring(iDindex + 2, outstr.Length - (iDindex + 2));
                    outstr = str1 + param + str2;
                    continue;
                }
                else if (iSindex >= 0)
                {
                    string str1 = outstr.Substring(0, iSindex);
                    string str2 = outstr.Substring(iSindex + 2, outstr.Length - (iSindex + 2));
                    outstr = str1 + param + str2;
                    continue;
                }
            }
            else if (iDindex > iSindex)
            {
                if (iSindex >= 0)
                {
                    string str1 = outstr.Substring(0, iSindex);
                    string str2 = outstr.Substring(iSindex + 2, outstr.Length - (iSindex + 2));
                    outstr = str1 + param + str2;
                    continue;
                }
                else if (iDindex >= 0)
                {
                    string str1 = outstr.Substring(0, iDindex);
                    string str2 = outstr.Substring(iDindex + 2, outstr.Length - (iDindex + 2));
                    outstr = str1 + param + str2;
                    continue;
                }
            }
        }
        // Placeholders left over after the list runs out stay in the text unchanged.
        return outstr;
    }

    /// <summary>
    /// Maps an item type to its table ID; types not listed return -1.
    /// </summary>
    public static int ItemTypeToTableType(int itemType)
    {
        int tableType = itemType;

        switch (tableType)
        {
            case (int)InventoryManagerScript.sItemType.eItemType_Hand:
                return (int)TableContainer.TableObject.WeaponItemTable;
            case (int)InventoryManagerScript.sItemType.eItemType_UpperBody:
                return (int)TableContainer.TableObject.ShirtsItemTable;
            case (int)InventoryManagerScript.sItemType.eItemType_Foot:
                return (int)TableContainer.TableObject.ShoesItemTable;
            case (int)InventoryManagerScript.sItemType.eItemType_LowerBody:
                return (int)TableContainer.TableObject.PantsItemTable;
            case (int)InventoryManagerScript.sItemType.eItemType_Face:
                return (int)TableContainer.TableObject.GlassItemTable;
            case (int)InventoryManagerScript.sItemType.eItemType_Head:
                return (int)TableContainer.TableObject.HatItemTable;
            // The literal 7 maps to the general item table, matching GetItemString, which treats
            // every type from 7 upward as a general item.
            case 7:
                return (int)TableContainer.TableObject.GeneralItemTable;
            case (int)InventoryManagerScript.sItemType.eItemType_Vehicle:
                return (int)TableContainer.TableObject.VehicleItemTable;
        }

        return -1;
    }

    /// <summary>
    /// Returns a fixed 20-slot array: general items fill slots 0 to 2 and equipment fills slots 0
    /// to 7, and every unused slot stays null. If the name row is missing, the array comes back all
    /// null.
    /// </summary>
    public static string[] GetItemString(int iItemType, int iID, int iOpt)
    {
        cnEvent pEvent;
        string[] strList = new string[20];

        // Every type of 7 or above is looked up by iID in the general item table before the
        // equipment switch is reached.
        if (iItemType >= 7)
        {
            // The table is fetched by a message to the table manager: the table ID goes with
            // SendEvent and the table is read back from pEvent[0]. Reading it right after
            // SendEvent means the code relies on SendEvent having filled the result by the time it
            // returns.
            pEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(pEvent, (int)TableContainer.TableObject.GeneralItemTable);

            GeneralItemTableScript GenitemTable = (GeneralItemTableScript)pEvent[0];
            GeneralItemElement item = (GeneralItemElement)GenitemTable.GetAt((int)GeneralItemTableScript.Type.Data, iID);
            StringTableElement str = (StringTableElement)GenitemTable.GetAt((int)GeneralItemTableScript.Type.String, item.m_iItemName);

            strList[0] = str.m_strName;
            strList[1] = str.m_strComment + str.m_strComment1 + str.m_strComment2;
            strList[2] = string.Format("cost {0} ", item.m_iItemPrice);
            return strList;
        }

        int partsType = 0;
        switch (iItemType)
        {
            case (int)InventoryManagerScript.sItemType.eItemType_Hand:
                partsType = (int)TableContainer.TableObject.WeaponItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_UpperBody:
                partsType = (int)TableContainer.TableObject.ShirtsItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Foot:
                partsType = (int)TableContainer.TableObject.ShoesItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_LowerBody:
                partsType = (int)TableContainer.TableObject.PantsItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Face:
                partsType = (int)TableContainer.TableObject.GlassItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Head:
                partsType = (int)TableContainer.TableObject.HatItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Vehicle:
                partsType = (int)TableContainer.TableObject.VehicleItemTable;
                break;
        }

        pEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(pEvent, partsType);

        EquipmentItemTableScript partsTable = (EquipmentItemTableScript)pEvent[0];

        // Same 16-bit split as in GetEquipIconElement; for iOpt = 0x00050003 this is 5.
        int partsID = (iOpt >> 16) & 0xFFFF;
        if ((localized.combine == eCombine.eUse) && (partsID > 0))
        {
            // With the alternative part in use, the name and description come from partsID while
            // level and stat lines come from the iID item, and the cost line is fixed at 0.
            ItemElement combine_item = (ItemElement)partsTable.GetAt((int)EquipmentItemTableScript.Type.Data, partsID);
            ItemElement item = (ItemElement)partsTable.GetAt((int)EquipmentItemTableScript.Type.Data, iID);
            StringTableElement combine_str = (StringTableElement)partsTable.GetAt((int)EquipmentItemTableScript.Type.String, combine_item.m_iItemName);

            if (combine_str != null)
            {
                int index = 0;
                strList[index++] = combine_str.m_strName;
                strList[index++] = combine_str.m_strComment + combine_str.m_strComment1 + combine_str.m_strComment2;
                strList[index++] = string.Format("cost {0} ", 0);
                strList[index++] = string.Format("Minimum Level {0}", item.m_iMinReqLev);

                strList[index++] = string.Format("UpPower {0}", item.m_iUp_power);
                strList[index++] = string.Format("UpProtection {0}", item.m_iUp_protection);
                strList[index++] = string.Format("UpDodge {0}", item.m_iUp_dodge);
                strList[index++] = string.Format("UpAccuracy {0}", item.m_iUp_accuracy);

                return strList;
            }
            else
            {
                // A missing name row is only logged, and the method falls through to return the
                // empty array.
                Logger.Log("null parts " + partsType + " iID " + iID);
            }
        }
        else
        {
            ItemElement item = (ItemElement)partsTable.GetAt((int)EquipmentItemTableScript.Type.Data, iID);
            StringTableElement str = (StringTableElement)partsTable.GetAt((int)EquipmentItemTableScript.Type.String, item.m_iItemName);

            if (str != null)
            {
                int index = 0;
                strList[index++] = str.m_strName;
                strList[index++] = str.m_strComment + str.m_strComment1 + str.m_strComment2;
                strList[index++] = string.Format("cost {0} ", item.m_iItemPrice);
                strList[index++] = string.Format("Minimum Level {0}", item.m_iMinReqLev);

                strList[index++] = string.Format("UpPower {0}", item.m_iUp_power);
                strList[index++] = string.Format("UpProtection {0}", item.m_iUp_protection);
                strList[index++] = string.Format("UpDodge {0}", item.m_iUp_dodge);
                strList[index++] = string.Format("UpAccuracy {0}", item.m_iUp_accuracy);

                return strList;
            }
            else
            {
                Logger.Log("null parts " + partsType + " iID " + iID);
            }
        }

        return strList;
    }
    /// <summary>
    /// Renders cam into a GUI rectangle; it must be called from OnGUI, and it only draws on the
    /// Repaint event so that layout and input passes do not render the camera again.
    /// </summary>
    public static void DrawCamera(Rect position, Camera cam)
    {
        if (Event.current.type == EventType.Repaint)
        {
            // GUIClip.Unclip turns the rectangle from the current GUI clip space into screen GUI
            // coordinates, where y runs from the top down.
            Rect uclip = GUIClip.Unclip(position);
            // Camera pixel rectangles count y from the bottom, so the top of the viewport is
            // Screen.height minus the GUI rect's bottom edge; for a height of 600 and a rect from
            // y 100 to 300, the viewport starts at y = 300.
            Rect viewport = new Rect(uclip.xMin, Screen.height - uclip.yMax, uclip.width, uclip.height);


            // The new pixelRect stays on the camera after this call, and Render draws one frame
            // straight away with it.
            cam.pixelRect = viewport;
            cam.Render();
        }
    }
}
