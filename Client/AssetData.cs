/*
 * Turns raw binary design tables into the typed table objects of one XdtTableScript.
 * Reader.LoadFromReader parses a table's header, its field type bytes and its rows into TempData
 * lists of boxed values. LoadData then passes groups of named Readers to one Create method per
 * table family. Each Create method walks the rows in order and copies columns by position into new
 * element objects stored from index 1. GetTableScript picks XDB or XDT loading from the build
 * options, and BuildTableAsset saves that result when the asset file is absent; a Reader must be
 * loaded before any Create method indexes it, and its version number decides which optional
 * columns are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Builds every typed design table from raw Reader tables. Each Create method copies rows by fixed
/// column position, so its read order must match the column order of that table version.
/// </summary>
public class AssetData {
	/// <summary>
	/// Picks the table source from the build options. The build path and the runtime path do the
	/// same thing. If neither IsBuild nor IsRuntime is set, this returns null.
	/// </summary>
	static public XdtTableScript GetTableScript() {
		XdtTableScript ts = null;

		// The build flag is tested first. When IsBuild and IsRuntime are both true, only this
		// branch runs and only its log message is written.
		if (BaseOptions.IsBuild) {
			// -----------------------------------------
			Logger.Log( "Table script creation @build" );

			// Both branches read BuildTimeOptions.AssetDataSrc, even on the runtime path. A value
			// outside the two enum members, such as (Source)2, reaches the throw, so the caller
			// gets an exception rather than a null result.
			if (BuildTimeOptions.AssetDataSrc == Source.XDB)
				ts = XDB.LoadData();
			else if (BuildTimeOptions.AssetDataSrc == Source.XDT)
				ts = XDT.LoadData();
			else
				throw new Exception("Unhandled BuildOption.AssetDataSrc.");
		}
		else if (BaseOptions.IsRuntime) {
			// -----------------------------------------
			Logger.LogWarning("FIXME: Table script creation @runtime ... does this make sense?");

			if (BuildTimeOptions.AssetDataSrc == Source.XDB)
				ts = XDB.LoadData();
			else if (BuildTimeOptions.AssetDataSrc == Source.XDT)
				ts = XDT.LoadData();
			else
				throw new Exception("Unhandled BuildOption.AssetDataSrc.");
		}

		return ts;
	}

	/// <summary>
	/// The build step: the table script asset that the game loads as "xdtdatas.asset" from the
	/// TableData bundle is made from the table files when the asset file is missing.
	/// </summary>
	static public void BuildTableAsset() {
		// The path is built in two steps: dataPath, then the TableData.resourceFile folder, then
		// the asset name. With dataPath "/Proj/Assets" this yields
		// "/Proj/Assets/TableData.resourceFile/xdtdatas.asset", with the separator chosen by the
		// platform.
		string path = Path.Combine(Path.Combine(UnityEngine.Application.dataPath, "TableData.resourceFile"), "xdtdatas.asset");
		// Because of this check, an existing asset is kept as it is and no table is loaded at all,
		// so the asset has to be removed before new table data can be written. When neither option
		// flag is set, GetTableScript returns null, and that null is passed on to SaveAsset
		// unchanged.
		if (!File.Exists(path))
			UnityEngine.ScriptableObject.SaveAsset(GetTableScript(), path);
	}

	/// <summary>
	/// Fills each typed table from the named raw tables. A missing key throws KeyNotFoundException,
	/// so every name used here must be present in the dictionary.
	/// </summary>
	static protected XdtTableScript LoadData( SortedDictionary<string,Reader> xdtlist )
	{
		// Each field gets a fresh script object before its Create call. Even when a Create method
		// returns early on a version mismatch, the field is therefore not null and only the arrays
		// inside it stay unassigned. A missing key or a failing cast in any call ends LoadData
		// with that exception, so no partly filled script is ever returned.
		XdtTableScript ts = new XdtTableScript();

		ts.m_pNpcTable = new NpcTableScript();
		// Readers are bound by position, in the order table, string, icon, barker, mesh, group,
		// service, which is the same order as CreateNpc's parameters. Two swapped Readers would
		// still compile and would then be read with the wrong column layout, typically failing at
		// the first cast that meets a column of another type.
		CreateNpc(ts.m_pNpcTable, 
			xdtlist["NpcTable"], xdtlist["NpcString"], 
			xdtlist["NpcIcon"], xdtlist["BarkerTable"],
			xdtlist["NpcMesh"], xdtlist["NpcGroup"], 
			xdtlist["ServiceString"]);

		ts.m_pBackItemTable = new EquipmentItemTableScript();
		// All nine equipment families share CreateEquipTable and its version rules. Each one
		// passes table, string, icon, sound and mesh in that order, matching the parameter list
		// itemtable, itemstring, itemicon, itemsound, itemcmesh.
		CreateEquipTable(ts.m_pBackItemTable, 
			xdtlist["ItemBackTable"], xdtlist["ItemBackString"], 
			xdtlist["ItemBackIcon"], xdtlist["ItemBackSound"], 
			xdtlist["ItemBackMesh"]);

		ts.m_pFaceItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pFaceItemTable, 
			xdtlist["ItemFaceTable"], xdtlist["ItemFaceString"], 
			xdtlist["ItemFaceIcon"], xdtlist["ItemFaceSound"], 
			xdtlist["ItemFaceMesh"]);

		ts.m_pGlassItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pGlassItemTable, 
			xdtlist["ItemGlassTable"], xdtlist["ItemGlassString"], 
			xdtlist["ItemGlassIcon"], xdtlist["ItemGlassSound"], 
			xdtlist["ItemGlassMesh"]);

		ts.m_pHatItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pHatItemTable, 
			xdtlist["ItemHatTable"], xdtlist["ItemHatString"], 
			xdtlist["ItemHatIcon"], xdtlist["ItemHatSound"], 
			xdtlist["ItemHatMesh"]);

		ts.m_pHeadItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pHeadItemTable, 
			xdtlist["ItemHeadTable"], xdtlist["ItemHeadString"], 
			xdtlist["ItemHeadIcon"], xdtlist["ItemHeadSound"], 
			xdtlist["ItemHeadMesh"]);

		ts.m_pPantsItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pPantsItemTable, 
			xdtlist["ItemPantsTable"], xdtlist["ItemPantsString"], 
			xdtlist["ItemPantsIcon"], xdtlist["ItemPantsSound"], 
			xdtlist["ItemPantsMesh"]);

		ts.m_pShirtsItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pShirtsItemTable, 
			xdtlist["ItemShirtTable"], xdtlist["ItemShirtString"], 
			xdtlist["ItemShirtIcon"], xdtlist["ItemShirtSound"], 
			xdtlist["ItemShirtMesh"]);

		ts.m_pShoesItemTable = new EquipmentItemTableScript();
		CreateEquipTable(ts.m_pShoesItemTable, 
			xdtlist["ItemShoesTable"], xdtlist["ItemShoesString"], 
			xdtlist["ItemShoesIcon"], xdtlist["ItemShoesSound"], 
			xdtlist["ItemShoesMesh"]);

		ts.m_pWeaponItemTable = new EquipmentItemTableScript();
		// Weapon tables use the short key prefix "ItemWpn", as listed in SourceName, so a lookup
		// with a longer spelling would throw KeyNotFoundException.
		CreateEquipTable(ts.m_pWeaponItemTable, 
			xdtlist["ItemWpnTable"], xdtlist["ItemWpnString"], 
			xdtlist["ItemWpnIcon"], xdtlist["ItemWpnSound"], 
			xdtlist["ItemWpnMesh"]);

		ts.m_pVehicleItemTable = new EquipmentItemTableScript();
		// Vehicles are loaded as equipment. Their item table must therefore follow the same column
		// layout and be at least version 5, or all the vehicle arrays stay unassigned.
		CreateEquipTable(ts.m_pVehicleItemTable, 
			xdtlist["ItemVehicleTable"], xdtlist["ItemVehicleString"], 
			xdtlist["ItemVehicleIcon"], xdtlist["ItemVehicleSound"], 
			xdtlist["ItemVehicleMesh"]);

		ts.m_pNameTable = new NameTableScript();
		// Each name list keeps only column 0 of its rows, so extra columns in these three tables
		// have no effect on the result.
		CreateNameTable(ts.m_pNameTable, 
			xdtlist["FirstNameTable"], 
			xdtlist["MiddleNameTable"], 
			xdtlist["LastNameTable"]);

		ts.m_pChatTable = new ChatTableScript();
		// The "ClassTable" Reader feeds the chat class links here. The class table built further
		// down reads "ClassType" instead, so the two keys are not interchangeable even though
		// their names look alike.
		CreateChatTable(ts.m_pChatTable, 
			xdtlist["ChatTable1st"], xdtlist["ChatTable2nd"], 
			xdtlist["ChatTable3rd"], xdtlist["ChatTable"], 
			xdtlist["ChatString"], xdtlist["ClassTable"], 
			xdtlist["EmoteLink"]);

		ts.m_pAvatarTable = new AvatarTableScript();
		// The avatar and grow tables each carry their own version. Their optional columns depend
		// on exact matches, version 4 for avatars and version 5 for growth, not on a minimum.
		CreateAvatarTable(ts.m_pAvatarTable, 
			xdtlist["AvatarTable"], xdtlist["AvatarGrowTable"]);

		ts.m_pEmoteTable = new EmoteTableScript();
		// EmoteTexture rows are stored as mesh name elements and follow the mesh version rule, so
		// a version 1 file reads only one string per row.
		CreateEmoteTable(ts.m_pEmoteTable, 
			xdtlist["EmoteTable"], xdtlist["EmoteTexture"]);

		ts.m_pGeneralItemTable = new GeneralItemTableScript();
		// General items read three optional columns only from version 5 of ItemGeneralTable; the
		// string and icon tables are checked against their own versions.
		CreateGeneralItemTable(ts.m_pGeneralItemTable,
			xdtlist["ItemGeneralTable"], xdtlist["ItemGeneralString"],
			xdtlist["ItemGeneralIcon"]);

		ts.m_pChestItemTable = new ChestItemTableScript();
		// Chest icons come from "ChestIconTable" rather than from a key with the "ItemChest"
		// prefix, unlike every other item family above and below.
		CreateChestItemTable(ts.m_pChestItemTable,
			xdtlist["ItemChestTable"], xdtlist["ItemChestString"],
			xdtlist["ChestIconTable"]);

		ts.m_pQuestItemTable = new QuestItemTableScript();
		CreateQuestItemTable(ts.m_pQuestItemTable,
			xdtlist["ItemQuestTable"], xdtlist["ItemQuestString"],
			xdtlist["ItemQuestIcon"]);

		ts.m_pAnimationTable = new AnimationTableScript();
		// The short names map to the three animation arrays in this order: "M" to avatar
		// animations, "Mob" to NPC animations and "Nano" to nano animations.
		CreateAnimationTable(ts.m_pAnimationTable,
			xdtlist["M"], xdtlist["Mob"], xdtlist["Nano"]);

		ts.m_pGuideTable = new GuideTableScript();		
		// Guide rows have a fixed width of 41 columns, with no version branches; the guide strings
		// are an int and a string per row.
		CreateGuideTable(ts.m_pGuideTable,
			xdtlist["GuideTable"], xdtlist["GuideStringTable"]);

		ts.m_pInstanceTable = new InstanceTableScript();
		// Warp names come from the shared "NameString" table, which is read by column 0 only.
		CreateInstanceTable(ts.m_pInstanceTable,
			xdtlist["InstanceTable"], xdtlist["WarpTable"],
			xdtlist["NameString"]);

		ts.m_pMessageTable = new MessageTableScript();
		// SystemMessage rows hold a string followed by an int, with no version branches.
		CreateMessageTable(ts.m_pMessageTable,
			xdtlist["SystemMessage"]);

		ts.m_pMissionTable = new MissionTableScript();
		// The mission table is the only one whose optional columns depend on version 8 exactly.
		// Journal_ID and Reward have fixed widths at every version.
		CreateMissionTable(ts.m_pMissionTable,
			xdtlist["MissionField"], xdtlist["MissionStringTable"],
			xdtlist["Journal_ID"], xdtlist["Reward"]);

		ts.m_pNanoTable = new NanoTableScript();
		// Nano Readers are passed in the order table, string, mesh, icon, then the three tune
		// Readers. Mesh comes before icon here, unlike the equipment calls, and this matches
		// CreateNanoTable's parameter order.
		CreateNanoTable(ts.m_pNanoTable,
			xdtlist["NanoTable"], xdtlist["NanoString"],
			xdtlist["NanoMesh"],
			xdtlist["NanoIcon"], xdtlist["NanoTuneTable"],
			xdtlist["NanoTuneString"], xdtlist["NanoTuneIcon"]);

		ts.m_pShinyTable = new ShinyTableScript();
		// Shiny Readers are passed as table, mesh, string, which matches CreateShinyTable's
		// parameter order rather than the table, string, mesh order used elsewhere.
		CreateShinyTable(ts.m_pShinyTable,
			xdtlist["ShinyTable"], xdtlist["ShinyMesh"],
			xdtlist["ShinyString"]);

		ts.m_pSkillTable = new SkillTableScript();
		// Skill Readers go in as table, icon, buff, string. Inside CreateSkillTable the buff array
		// is built before the icon array, which has no effect because each array reads only its
		// own Reader.
		CreateSkillTable(ts.m_pSkillTable,
			xdtlist["SkillTable"], xdtlist["SkillIcon"],
			xdtlist["SkillBuffEffect"], xdtlist["SkillString"]);

		ts.m_pConditionTable = new StatusTableScript();
		// The StatusTable data lands in the field named m_pConditionTable, so code looking for
		// status rows has to read that field.
		CreateStatusTable(ts.m_pConditionTable,
			xdtlist["StatusTable"]);

		ts.m_pTransportationTable = new TransportationTableScript();
		// The "Wyvern" tables fill the broomstick arrays of the transportation script; the "Warp"
		// tables fill the warp arrays.
		CreateTransportTable(ts.m_pTransportationTable,
			xdtlist["TransportationTable"], xdtlist["TransportationMesh"],
			xdtlist["WarpLocationTable"], xdtlist["TransportationWarpString"],
			xdtlist["WyvernLocationTable"], xdtlist["TransportationWyvernString"],
			xdtlist["TransIcon"]);

		ts.m_pVendorTable = new VendorTableScript();
		// Vendor rows are five ints with no version branches.
		CreateVendorTable(ts.m_pVendorTable,
			xdtlist["VendorTable"]);

		ts.m_pXComTable = new XComTableScript();
		// XComTable reads its optional warp number only at version 2 exactly.
		CreateXcomTable(ts.m_pXComTable,
			xdtlist["XComTable"]);

		ts.m_pCreationItemTable = new CreationItemTableScript();
		// Item creation rows are eleven ints with no version branches.
		CreateCreationItemTable(ts.m_pCreationItemTable,
			xdtlist["ItemCreationTable"]);

		ts.m_pFirstUseTable = new FirstUseTableScript();
		// FirstUse and Rules each pair a small int table with a versioned string table that uses
		// the common three-to-five column string layout.
		CreateFirstUseTable(ts.m_pFirstUseTable,
			xdtlist["FirstUseTable"], xdtlist["FirstUseString"]);

		ts.m_pRulesTable = new RulesTableScript();
		CreateRulesTable(ts.m_pRulesTable,
			xdtlist["RulesTable"], xdtlist["RulesString"]);

		ts.m_pHelpTable = new HelpTableScript();
		// Help takes five Readers: HelpTable and HelpString, then DescriptionTable for page
		// ranges, Description for page entries and DescriptionString for their text.
		CreateHelpTable(ts.m_pHelpTable,
			xdtlist["HelpTable"], xdtlist["HelpString"],
			xdtlist["DescriptionTable"], xdtlist["Description"],
			xdtlist["DescriptionString"]);

		ts.m_pCutSceneTable = new CutSceneTableScript();
		// This call builds the cut scene array from index 0, unlike the other tables, and groups
		// its rows by event number.
		CutSceneTable(ts.m_pCutSceneTable,
			xdtlist["CutSceneText"]);

		ts.m_pCombiningTable = new CombiningTableScript();
		// Combining rows mix int and float columns. The column types in the file must match the
		// casts exactly, because an unboxing cast does not convert between int and float.
		CreateCombiningTable(ts.m_pCombiningTable,
			xdtlist["CombiningTable"]);

		ts.m_pFilterTable = new FilterTableScript();
		// UnfilterTable fills the white list, FilterTable fills the black list, and
		// NamefilterTable fills the name list.
		CreateFilterTable(ts.m_pFilterTable,
			xdtlist["UnfilterTable"], xdtlist["FilterTable"],
			xdtlist["NamefilterTable"]);

		ts.m_pClassTable = new ClassTableScript();
		// Class types, strings, weapon types and icons become four independent arrays, each with a
		// fixed width.
		CreateClassTable(ts.m_pClassTable,
			xdtlist["ClassType"], xdtlist["ClassString"],
			xdtlist["ClassWpnType"], xdtlist["ClassIcon"]);

		ts.m_pEnchantTable = new EnchantTableScript();
		// Enchant rows are fourteen ints with no version branches.
		CreateEnchantTable(ts.m_pEnchantTable,
			xdtlist["EnchantTable"]);

		ts.m_pClassSkillTable = new ClassSkillTableScript();
		// Condition_Character is the eighth Reader and fills the class skill condition array. The
		// other seven are all prefixed with ClassSkill_.
		CreateClassSkillTable(ts.m_pClassSkillTable,
			xdtlist["ClassSkill_Charging"], xdtlist["ClassSkill_Manager"], xdtlist["ClassSkill_Skill"],
			xdtlist["ClassSkill_String"], xdtlist["ClassSkill_BuffEffect"], xdtlist["ClassSkill_Icon"],
			xdtlist["ClassSkill_Sound"], xdtlist["Condition_Character"]);

		ts.m_pSkillBookTable = new SkillBookTableScript();
		// The skill book strings are read as three columns with no version branches, unlike the
		// versioned string tables of the other item families.
		CreateSkillBookTable(ts.m_pSkillBookTable,
			xdtlist["ItemSkillBookTable"], xdtlist["ItemSkillBookString"],
			xdtlist["ItemSkillBookIcon"]);

		// At this point every field of ts has been assigned, though some inner arrays may still be
		// unassigned after an early version return in CreateEquipTable or CreateNpc.
		return ts;
	}

#region CreateTable
	/// <summary>
	/// Builds seven independent arrays, one per Reader. Each loop uses its own Reader's size and
	/// version, so a version change in one file never shifts the columns read from another.
	/// </summary>
	static void CreateTransportTable( TransportationTableScript script, Reader bus, Reader busmesh, Reader warp, Reader warpstring, Reader broomstick, Reader broomstickstring, Reader icon ) {

		// Every typed array is one longer than the row count and is filled from index 1; index 0
		// stays null. So raw row i is stored at i+1, and 5 rows give slots 1 to 5.
		script.m_pTransportationData = new TransportationElement[bus.m_iTableSize+1];
		// A transportation row is eleven int columns in a fixed order. A column whose type byte is
		// FLOAT or STRING throws InvalidCastException at its cast, because (int) on a boxed float
		// or a boxed string unboxes rather than converts.
		for( int i=0; i<bus.m_iTableSize; i++ ) {
			int count = 0;
			TransportationElement transportdata = new TransportationElement();
			transportdata.m_iVehicleID=(int)bus[i][count++];
			transportdata.m_iNPCID=(int)bus[i][count++];
			transportdata.m_iLocalString=(int)bus[i][count++];
			transportdata.m_iMoveType=(int)bus[i][count++];
			transportdata.m_iStartLocation=(int)bus[i][count++];
			transportdata.m_iEndLocation=(int)bus[i][count++];
			transportdata.m_iCost=(int)bus[i][count++];
			transportdata.m_iSpeed=(int)bus[i][count++];
			transportdata.m_iMesh=(int)bus[i][count++];
			transportdata.m_iSound=(int)bus[i][count++];
			transportdata.m_iRouteNum=(int)bus[i][count++];
			script.m_pTransportationData[i+1] = transportdata;
		}

		// Mesh tables are checked with == 1, so version 0 or any version above 1 takes the
		// six-column path. Under version 1 the five texture and female fields stay at their
		// defaults.
		script.m_pTransportationMeshData = new MeshNameElement[busmesh.m_iTableSize+1];
		for( int i=0; i<busmesh.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)busmesh[i][count++];
			// Version 1 mesh tables hold only the male mesh name. Later versions add five more
			// string columns: two male textures, the female mesh, and two female textures.
			if( busmesh.m_iTableVersion == 1 ) {
				script.m_pTransportationMeshData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)busmesh[i][count++];
				meshdata.m_pstrMTextureString2=(string)busmesh[i][count++];
				meshdata.m_pstrFMeshModelString=(string)busmesh[i][count++];
				meshdata.m_pstrFTextureString=(string)busmesh[i][count++];
				meshdata.m_pstrFTextureString2=(string)busmesh[i][count++];
				script.m_pTransportationMeshData[i+1] = meshdata;
			}
		}

		// Traced for one row: version 2 reads columns 0 to 5, while version 3 or later reads
		// columns 0 to 6 with the zone at index 6.
		script.m_pTransportationWarpLocation = new TransportLocationElement[warp.m_iTableSize+1];
		for( int i=0; i<warp.m_iTableSize; i++ ) {
			int count = 0;
			TransportLocationElement warpdata = new TransportLocationElement();
			warpdata.m_iLocationID=(int)warp[i][count++];
			warpdata.m_iNPCID=(int)warp[i][count++];
			warpdata.m_iXpos=(int)warp[i][count++];
			warpdata.m_iYpos=(int)warp[i][count++];
			warpdata.m_iZpos=(int)warp[i][count++];
			warpdata.m_iIcon=(int)warp[i][count++];
			// The zone column exists only from version 3 onward. Before that, m_iZone keeps its
			// default value.
			if( warp.m_iTableVersion >= 3 ) {
				warpdata.m_iZone=(int)warp[i][count++];
			}
			script.m_pTransportationWarpLocation[i+1] = warpdata;
		}

		// A zero-length text in either of these two string columns arrives as the literal text
		// "null" produced by LoadTableData.
		script.m_pTransportationWarpString = new TransportationStringElement[warpstring.m_iTableSize+1];
		for( int i=0; i<warpstring.m_iTableSize; i++ ) {
			int count = 0;
			TransportationStringElement stringdata = new TransportationStringElement();
			stringdata.m_pstrLocationName=(string)warpstring[i][count++];
			stringdata.m_pstrLocationInfo=(string)warpstring[i][count++];
			script.m_pTransportationWarpString[i+1] = stringdata;
		}

		// Broomstick locations use the warp location layout but test the broomstick Reader's own
		// version. The two files can therefore be at different versions and still both be read
		// correctly.
		script.m_pBroomstickLocation = new TransportLocationElement[broomstick.m_iTableSize+1];
		for( int i=0; i<broomstick.m_iTableSize; i++ ) {
			int count = 0;
			TransportLocationElement warpdata = new TransportLocationElement();
			warpdata.m_iLocationID=(int)broomstick[i][count++];
			warpdata.m_iNPCID=(int)broomstick[i][count++];
			warpdata.m_iXpos=(int)broomstick[i][count++];
			warpdata.m_iYpos=(int)broomstick[i][count++];
			warpdata.m_iZpos=(int)broomstick[i][count++];
			warpdata.m_iIcon=(int)broomstick[i][count++];
			if( broomstick.m_iTableVersion >= 3 ) {
				warpdata.m_iZone=(int)broomstick[i][count++];
			}
			script.m_pBroomstickLocation[i+1] = warpdata;
		}

		script.m_pBroomstickString = new TransportationStringElement[broomstickstring.m_iTableSize+1];
		for( int i=0; i<broomstickstring.m_iTableSize; i++ ) {
			int count = 0;
			TransportationStringElement stringdata = new TransportationStringElement();
			stringdata.m_pstrLocationName=(string)broomstickstring[i][count++];
			stringdata.m_pstrLocationInfo=(string)broomstickstring[i][count++];
			script.m_pBroomstickString[i+1] = stringdata;
		}

		// Icon rows are two ints, type then number. The same layout is repeated for every icon
		// table built in this class.
		script.m_pTransIcon = new IconElement[icon.m_iTableSize+1];
		for( int i=0; i<icon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)icon[i][count++];
			iconnumber.m_iIconNumber=(int)icon[i][count++];
			script.m_pTransIcon[i+1] = iconnumber;
		}
	}
//-------------------------------------------------------------------
	static void CreateStatusTable(StatusTableScript script, Reader data) {
		// The loop writes into m_iConditionMap without creating it, so StatusElement must allocate
		// that array itself; otherwise the first write throws NullReferenceException.
		script.m_pConditionData = new StatusElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			StatusElement element = new StatusElement();
			// A status row is read as exactly 22 int columns. The element's m_iConditionMap must
			// hold at least 22 entries.
			for ( int j=0; j<22; j++ ) {
				element.m_iConditionMap[j] = (int)data[i][count++];
			}
			script.m_pConditionData[i+1] = element;
		}
	}
//-------------------------------------------------------------------
	static void CreateSkillTable( SkillTableScript script, 
		Reader skill, Reader skillicon,
		Reader buff, Reader str) {

		// A skill row is read as 44 columns with no version branches. Traced: 6 leading columns,
		// then three groups of one type plus four values bring it to 20, six range and drain
		// columns to 26, four drain uses to 30, three timing columns to 33, four durations to 37,
		// and seven effect columns to 44. m_iCoolType is therefore column index 43.
		script.m_pSkillData = new SkillElement[skill.m_iTableSize+1];
		for( int i=0; i<skill.m_iTableSize; i++ ) {
			int count = 0;
			SkillElement skilldata = new SkillElement();
			skilldata.m_iSkillNumber = (int)skill[i][count++];
			skilldata.m_iSkillType = (int)skill[i][count++];
			skilldata.m_iEffectTarget = (int)skill[i][count++];
			skilldata.m_iEffectType= (int)skill[i][count++];
			skilldata.m_iTargetType= (int)skill[i][count++];
			skilldata.m_iValueA_Type= (int)skill[i][count++];
			// Each value group is a type column followed by four value columns. The counts 4, 3,
			// 5, 30 and 36 used in these loops must match both the file and the element arrays.
			for( int j=0; j<4; j++ ) {
				skilldata.m_iValueA[j]= (int)skill[i][count++];
			}
			skilldata.m_iValueB_Type= (int)skill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iValueB[j]= (int)skill[i][count++];
			}
			skilldata.m_iValueC_Type= (int)skill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iValueC[j]= (int)skill[i][count++];
			}
			skilldata.m_iEffectRange= (int)skill[i][count++];
			skilldata.m_iEffectAngle= (int)skill[i][count++];
			skilldata.m_iEffectArea= (int)skill[i][count++];
			skilldata.m_iCoolTime= (int)skill[i][count++];
			skilldata.m_iTargetNumber= (int)skill[i][count++];
			skilldata.m_iBatteryDrainType= (int)skill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iBatteryDrainUse[j]= (int)skill[i][count++];
			}
			skilldata.m_iInitialTime= (int)skill[i][count++];
			skilldata.m_iDeleverTime= (int)skill[i][count++];
			skilldata.m_iDelayTime= (int)skill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iDurationTime[j]= (int)skill[i][count++];
			}
			skilldata.m_iDBType= (int)skill[i][count++];
			skilldata.m_iIcon= (int)skill[i][count++];
			skilldata.m_iEffect= (int)skill[i][count++];
			skilldata.m_iTargetEffect= (int)skill[i][count++];
			skilldata.m_iBuffEffect= (int)skill[i][count++];
			skilldata.m_iSound= (int)skill[i][count++];
			skilldata.m_iCoolType= (int)skill[i][count++];

			script.m_pSkillData[i+1] = skilldata;
		}

		// Buff rows are four ints, plus a cash icon at index 4 from version 3 onward. Older
		// versions leave m_iBuffCashIcon at its default.
		script.m_pSkillBuffData = new SkillBuffElement[buff.m_iTableSize+1];
		for( int i=0; i<buff.m_iTableSize; i++ ) {
			int count = 0;
			SkillBuffElement skillbuff = new SkillBuffElement();
			skillbuff.m_iBuffNumber = (int)buff[i][count++];
			skillbuff.m_iBuffEffect = (int)buff[i][count++];
			skillbuff.m_iBuffEffectInstant = (int)buff[i][count++];
			skillbuff.m_iBuffIcon = (int)buff[i][count++];
			if( buff.m_iTableVersion >= 3 ) {
				skillbuff.m_iBuffCashIcon = (int)buff[i][count++];
			}
			script.m_pSkillBuffData[i+1] = skillbuff;
		}

		script.m_pSkillIconData = new IconElement[skillicon.m_iTableSize+1];
		for( int i=0; i<skillicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)skillicon[i][count++];
			iconnumber.m_iIconNumber=(int)skillicon[i][count++];
			script.m_pSkillIconData[i+1] = iconnumber;
		}

		// Skill strings read only the name and the comment, two columns, with no version branches,
		// unlike most of the string tables here.
		script.m_pSkillStringData = new StringTableElement[str.m_iTableSize+1];
		for( int i=0; i<str.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)str[i][count++];
			stringdata.m_strComment=(string)str[i][count++];
			script.m_pSkillStringData[i+1] = stringdata;
		}
	}
//-------------------------------------------------------------------
	static void CreateShinyTable(ShinyTableScript script, Reader shiny, Reader shinymesh, Reader shinystring) {
		// Shiny rows are nine int columns with no version branches.
		script.m_pShinyData = new ShinyElement[shiny.m_iTableSize+1];
		for( int i=0; i<shiny.m_iTableSize; i++ ) {
			int count = 0;
			ShinyElement shinydata = new ShinyElement();
			shinydata.m_iShinyID = (int)shiny[i][count++];
			shinydata.m_iShinyName= (int)shiny[i][count++];
			shinydata.m_iRegenTime= (int)shiny[i][count++];
			shinydata.m_iDropNumber= (int)shiny[i][count++];
			shinydata.m_iSkillNumber= (int)shiny[i][count++];
			shinydata.m_iDurationTime= (int)shiny[i][count++];
			shinydata.m_iMesh= (int)shiny[i][count++];
			shinydata.m_iExinctionEffect= (int)shiny[i][count++];
			shinydata.m_iGetEffect= (int)shiny[i][count++];
			script.m_pShinyData[i+1] = shinydata;
		}

		// String tables grow by version: version 1 reads 3 string columns, version 2 adds a
		// fourth, and version 3 or later also reads an int. Because both checks use >=, a version
		// 3 row reads 5 columns, with the extra number at index 4.
		script.m_pShinyStringData = new StringTableElement[shinystring.m_iTableSize+1];
		for( int i=0; i<shinystring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)shinystring[i][count++];
			stringdata.m_strComment =(string)shinystring[i][count++];
			stringdata.m_strComment1 =(string)shinystring[i][count++];
			if( shinystring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)shinystring[i][count++];
			}
			if( shinystring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)shinystring[i][count++];
			}
			script.m_pShinyStringData[i+1] = stringdata;
		}

		// As with the other mesh tables, version 1 reads only the male mesh name, and every other
		// field of the element keeps its default.
		script.m_pShinyMeshData = new MeshNameElement[shinymesh.m_iTableSize+1];
		for( int i=0; i<shinymesh.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)shinymesh[i][count++];
			if( shinymesh.m_iTableVersion == 1 ) {
				script.m_pShinyMeshData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)shinymesh[i][count++];
				meshdata.m_pstrMTextureString2=(string)shinymesh[i][count++];
				meshdata.m_pstrFMeshModelString=(string)shinymesh[i][count++];
				meshdata.m_pstrFTextureString=(string)shinymesh[i][count++];
				meshdata.m_pstrFTextureString2=(string)shinymesh[i][count++];
				script.m_pShinyMeshData[i+1] = meshdata;
			}
		}
	}
//-------------------------------------------------------------------
	static void CreateNanoTable(NanoTableScript script, Reader nano, Reader nanostring, Reader nanomesh, Reader nanoicon, Reader tune, Reader tunestring, Reader tuneicon ) {

		// A nano row is 23 columns: 16 single values, 3 tune entries and 4 presentation columns,
		// so m_iSound is index 22. m_iTune must already hold at least 3 entries, since this code
		// writes into it without creating it.
		script.m_pNanoData = new NanoElement[nano.m_iTableSize+1];
		for( int i=0; i<nano.m_iTableSize; i++ ) {
			int count = 0;
			NanoElement nanoitem = new NanoElement();
			nanoitem.m_iNanoNumber = (int)nano[i][count++];
			nanoitem.m_iNanoName= (int)nano[i][count++];
			nanoitem.m_iComment= (int)nano[i][count++];
			nanoitem.m_iNanoBattery1= (int)nano[i][count++];
			nanoitem.m_iNanoBattery2= (int)nano[i][count++];
			nanoitem.m_iNanoBattery3= (int)nano[i][count++];
			nanoitem.m_iNanoDrain= (int)nano[i][count++];
			nanoitem.m_iBatteryRecharge= (int)nano[i][count++];
			nanoitem.m_iStyle= (int)nano[i][count++];
			nanoitem.m_iNanoSet= (int)nano[i][count++];
			nanoitem.m_iPower= (int)nano[i][count++];
			nanoitem.m_iAccuracy= (int)nano[i][count++];
			nanoitem.m_iProtection= (int)nano[i][count++];
			nanoitem.m_iDodge= (int)nano[i][count++];
			nanoitem.m_iNeedQItemID= (int)nano[i][count++];
			nanoitem.m_iNeedFusionMatterCnt= (int)nano[i][count++];
			for( int j=0; j<3; j++ ) {
				nanoitem.m_iTune[j]= (int)nano[i][count++];
			}
			nanoitem.m_iMesh= (int)nano[i][count++];
			nanoitem.m_iIcon1= (int)nano[i][count++];
			nanoitem.m_iEffect1= (int)nano[i][count++];
			nanoitem.m_iSound= (int)nano[i][count++];
			script.m_pNanoData[i+1] = nanoitem;
		}

		script.m_pNanoStringData = new StringTableElement[nanostring.m_iTableSize+1];
		for( int i=0; i<nanostring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)nanostring[i][count++];
			stringdata.m_strComment =(string)nanostring[i][count++];
			stringdata.m_strComment1 =(string)nanostring[i][count++];
			if( nanostring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)nanostring[i][count++];
			}
			if( nanostring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)nanostring[i][count++];
			}
			script.m_pNanoStringData[i+1] = stringdata;
		}

		script.m_pNanoMeshData = new MeshNameElement[nanomesh.m_iTableSize+1];
		for( int i=0; i<nanomesh.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)nanomesh[i][count++];
			if( nanomesh.m_iTableVersion == 1 ) {
				script.m_pNanoMeshData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)nanomesh[i][count++];
				meshdata.m_pstrMTextureString2=(string)nanomesh[i][count++];
				meshdata.m_pstrFMeshModelString=(string)nanomesh[i][count++];
				meshdata.m_pstrFTextureString=(string)nanomesh[i][count++];
				meshdata.m_pstrFTextureString2=(string)nanomesh[i][count++];
				script.m_pNanoMeshData[i+1] = meshdata;
			}
		}

		script.m_pNanoIconData = new IconElement[nanoicon.m_iTableSize+1];
		for( int i=0; i<nanoicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)nanoicon[i][count++];
			iconnumber.m_iIconNumber=(int)nanoicon[i][count++];
			script.m_pNanoIconData[i+1] = iconnumber;
		}

		// Tune rows are seven int columns with no version branches.
		script.m_pNanoTuneData = new NanoTuneElement[tune.m_iTableSize+1];
		for( int i=0; i<tune.m_iTableSize; i++ ) {
			int count = 0;
			NanoTuneElement tunedata = new NanoTuneElement();
			tunedata.m_iTuneNumber=(int)tune[i][count++];
			tunedata.m_iTuneName=(int)tune[i][count++];
			tunedata.m_iComment=(int)tune[i][count++];
			tunedata.m_iReqFusionMatter=(int)tune[i][count++];
			tunedata.m_iReqItemID=(int)tune[i][count++];
			tunedata.m_iReqItemCount=(int)tune[i][count++];
			tunedata.m_iSkillID=(int)tune[i][count++];
			script.m_pNanoTuneData[i+1] = tunedata;
		}

		script.m_pNanoTuneStringData = new StringTableElement[tunestring.m_iTableSize+1];
		for( int i=0; i<tunestring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)tunestring[i][count++];
			stringdata.m_strComment =(string)tunestring[i][count++];
			stringdata.m_strComment1 =(string)tunestring[i][count++];
			if( tunestring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)tunestring[i][count++];
			}
			if( tunestring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)tunestring[i][count++];
			}
			script.m_pNanoTuneStringData[i+1] = stringdata;
		}

		script.m_pNanoTuneIconData = new IconElement[tuneicon.m_iTableSize+1];
		for( int i=0; i<tuneicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)tuneicon[i][count++];
			iconnumber.m_iIconNumber=(int)tuneicon[i][count++];
			script.m_pNanoTuneIconData[i+1] = iconnumber;
		}
	}
//-------------------------------------------------------------------
	static void CreateMissionTable( MissionTableScript script, Reader mission, Reader stringdata, Reader journal, Reader reward ) {

		// Counting every read, a mission row uses 109 columns, or 112 at version 8. Traced:
		// m_iCTRReqLvMin sits at index 15 normally and at 17 at version 8, and the string
		// m_pstrSTScript sits at index 69 or 71.
		script.m_pMissionData = new MissionElement[mission.m_iTableSize+1];
		for( int i=0; i<mission.m_iTableSize; i++ ) {
			MissionElement m = new MissionElement();
			int count = 0;
			m.m_iHMissionType=(int)mission[i][count++];
			m.m_iHMissionID=(int)mission[i][count++];
			m.m_iHMissionName=(int)mission[i][count++];
			m.m_iHTaskType=(int)mission[i][count++];
			m.m_iHTaskID=(int)mission[i][count++];
			m.m_iHNPCID=(int)mission[i][count++];
			m.m_iHJournalNPCID=(int)mission[i][count++];
			m.m_iHTerminatorNPCID=(int)mission[i][count++];
			m.m_iHDifficultyType=(int)mission[i][count++];
			for( int j=0; j<4; j++ ) {
				m.m_iHBarkerTextID[j]=(int)mission[i][count++];
			}
			m.m_iHCurrentObjective=(int)mission[i][count++];
			// From here on, a version 8 row places every column two indexes further along, up to
			// the nano id.
			m.m_iRequireInstanceID=(int)mission[i][count++];

			// The two extra columns are present only when the version is exactly 8, not for any
			// version above 8. Another version with these columns would misalign every later
			// column.
			if( mission.m_iTableVersion == 8 ) {
				m.m_iRepeatflag = (int)mission[i][count++];
				m.m_iKorStReqLvlMin = (int)mission[i][count++];
			}

			m.m_iCTRReqLvMin=(int)mission[i][count++];
			m.m_iCTRReqLvMax=(int)mission[i][count++];
			for( int j=0; j<5; j++ ) {
				m.m_iCSTRReqNano[j]=(int)mission[i][count++];
			}
			m.m_iCSTReqGuide=(int)mission[i][count++];
			for( int j=0; j<2; j++ ) {
				m.m_iCSTReqMission[j]=(int)mission[i][count++];
			}
			m.m_iCSTEntranceGroupMin=(int)mission[i][count++];
			m.m_iCSTEntranceGroupMax=(int)mission[i][count++];
			// Item id and needed count alternate for each slot, so slot j reads two adjacent
			// columns rather than all three ids first.
			for( int j=0; j<3; j++ ) {
				m.m_iCSTItemID[j]=(int)mission[i][count++];
				m.m_iCSTItemNumNeeded[j]=(int)mission[i][count++];
			}
			m.m_iCSTTrigger=(int)mission[i][count++];
			m.m_iCSUCheckTimer=(int)mission[i][count++];
			for( int j=0; j<3; j++ ) {
				m.m_iCSUEnemyID[j]=(int)mission[i][count++];
				m.m_iCSUNumToKill[j]=(int)mission[i][count++];
			}
			for( int j=0; j<3; j++ ) {
				m.m_iCSUItemID[j]=(int)mission[i][count++];
				m.m_iCSUItemNumNeeded[j]=(int)mission[i][count++];
			}
			m.m_iCSUDEFNPCID=(int)mission[i][count++];
			m.m_iCSUDEFNPCAI=(int)mission[i][count++];
			m.m_iCSUDEPNPCFollow=(int)mission[i][count++];
			m.m_iSTGrantTimer=(int)mission[i][count++];
			// Each of the three slots reads id, count and drop rate in turn, nine columns in all.
			for( int j=0; j<3; j++ ) {
				m.m_iSTItemID[j]=(int)mission[i][count++];
				m.m_iSTItemNumNeeded[j]=(int)mission[i][count++];
				m.m_iSTItemDropRate[j]=(int)mission[i][count++];
			}
			m.m_iSTGrantWayPoint=(int)mission[i][count++];
			m.m_iSTSpawnMonsterID=(int)mission[i][count++];
			m.m_iSTSpwanLocation=(int)mission[i][count++];
			m.m_iSTMessageType=(int)mission[i][count++];
			m.m_iSTMessageTextID=(int)mission[i][count++];
			m.m_iSTMessageSendNPC=(int)mission[i][count++];
			m.m_iSTDialogBubble=(int)mission[i][count++];
			m.m_iSTDialogBubbleNPCID=(int)mission[i][count++];
			m.m_iSTJournalIDAdd=(int)mission[i][count++];
			// This is the only string column in the mission row. Its type byte must be STRING or
			// WSTRING, or the (string) cast throws InvalidCastException.
			m.m_pstrSTScript=(string)mission[i][count++];
			m.m_iSTNanoID=(int)mission[i][count++];

			// The third version 8 column sits after the nano id. A version 8 table therefore
			// shifts every column from the reward onward by three, not two.
			if( mission.m_iTableVersion == 8 ) {
				m.m_iKorSuccRewardID=(int)mission[i][count++];
			}

			m.m_iSUReward=(int)mission[i][count++];
			m.m_iSUOutgoingMission=(int)mission[i][count++];
			m.m_iSUOutgoingTask=(int)mission[i][count++];
			for( int j=0; j<3; j++ ) {
				m.m_iSUItem[j]=(int)mission[i][count++];
				m.m_iSUInstancename[j]=(int)mission[i][count++];
			}
			m.m_iSUMessageType=(int)mission[i][count++];
			m.m_iSUMessagetextID=(int)mission[i][count++];
			m.m_iSUMessageSendNPC=(int)mission[i][count++];
			m.m_iSUDialogBubble=(int)mission[i][count++];
			m.m_iSUDialogBubbleNPCID=(int)mission[i][count++];
			m.m_iSUJournaliDAdd=(int)mission[i][count++];
			m.m_iFOutgoingMission=(int)mission[i][count++];
			m.m_iFOutgoingTask=(int)mission[i][count++];
			for( int j=0; j<3; j++ ) {
				m.m_iFItemID[j]=(int)mission[i][count++];
				m.m_iFItemNumNeeded[j]=(int)mission[i][count++];
			}
			m.m_iFMessageType=(int)mission[i][count++];
			m.m_iFMessageTextID=(int)mission[i][count++];
			m.m_iFMessageSendNPC=(int)mission[i][count++];
			m.m_iFDialogBubble=(int)mission[i][count++];
			m.m_iFDialogBubbleNPCID=(int)mission[i][count++];
			m.m_iFJournalIDAdd=(int)mission[i][count++];
			for( int j=0; j<4; j++ ) {
				m.m_iDelItemID[j]=(int)mission[i][count++];
			}
			for( int j=0; j<5; j++ ) {
				m.m_iMentorEmailID[j]=(int)mission[i][count++];
			}
			script.m_pMissionData[i+1] = m;
		}

		// Journal rows are six int columns with no version branches.
		script.m_pJournalData = new JournalElement[journal.m_iTableSize+1];
		for( int i=0; i<journal.m_iTableSize; i++ ) {
			JournalElement j = new JournalElement();
			int count = 0;
			j.m_iMissionSummary=(int)journal[i][count++];
			j.m_iDetaileMissionDesc=(int)journal[i][count++];
			j.m_iMissionCompleteSummary=(int)journal[i][count++];
			j.m_iDetaileMissionCompleteSummary=(int)journal[i][count++];
			j.m_iTaskSummary=(int)journal[i][count++];
			j.m_iDetailedTaskDesc=(int)journal[i][count++];
			script.m_pJournalData[i+1] = j;
		}

		script.m_pMissionStringData = new NameStringElement[stringdata.m_iTableSize+1];
		for( int i=0; i<stringdata.m_iTableSize; i++ ) {
			NameStringElement n = new NameStringElement();
			// String-only tables are read from column 0, so extra columns are ignored.
			n.m_pstrNameString=(string)stringdata[i][0];
			script.m_pMissionStringData[i+1] = n;
		}

		// A reward row is 21 columns: the id, four id and type pairs, a choice column, four more
		// pairs, another choice column, then cash and fusion matter.
		script.m_pRewardData = new RewardElement[reward.m_iTableSize+1];
		for( int i=0; i<reward.m_iTableSize; i++ ) {
			RewardElement r = new RewardElement();
			int count=0;
			r.m_iMissionRewardID=(int)reward[i][count++];
			for( int j=0; j<4; j++ ) {
				r.m_iMissionRewardItemID[j]=(int)reward[i][count++];
				r.m_iMissionRewarItemType[j]=(int)reward[i][count++];
			}
			r.m_iBox1Choice=(int)reward[i][count++];
			for( int j=0; j<4; j++ ) {
				r.m_iMissionRewardItemID2[j]=(int)reward[i][count++];
				r.m_iMissionRewardItemType2[j]=(int)reward[i][count++];
			}
			r.m_iBox2Choice=(int)reward[i][count++];
			r.m_iCash=(int)reward[i][count++];
			r.m_iFusionMatter=(int)reward[i][count++];
			script.m_pRewardData[i+1]=r;
		}
	}
//-------------------------------------------------------------------
	static void CreateMessageTable(MessageTableScript script, Reader data ) {
		// The message text comes first, then the button type. An empty text arrives as "null".
		script.m_pMessageData = new MessageElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			MessageElement message = new MessageElement();
			message.m_szString =(string)data[i][count++];
			message.m_iButtonType =(int)data[i][count++];
			script.m_pMessageData[i+1] = message;
		}
	}
//-------------------------------------------------------------------
	static void CreateInstanceTable( InstanceTableScript script, Reader insdata, Reader warpdata, Reader stringdata ) {
		// Traced: column 0 is skipped, the zone coordinates are columns 1 and 2, the name id is 4,
		// IsEP is 7, the score max is 13 and the sort index is 22. A version 5 row therefore needs
		// at least 23 columns. Skipped columns are never cast, so their types do not matter.
		script.m_pInstanceData = new InstanceElement[insdata.m_iTableSize+1];
		for( int i=0; i<insdata.m_iTableSize; i++ ) {
			int count = 0;
			InstanceElement instancedata = new InstanceElement();
			// Some columns are skipped by advancing count without reading. The skip amounts 1, 1,
			// 2, 5 and 8 keep the later reads aligned with the file columns.
			count++;
			instancedata.m_iZoneX = (int)insdata[i][count++];
			instancedata.m_iZoneY = (int)insdata[i][count++];
			count++;
			instancedata.m_iInstanceNameID = (int)insdata[i][count++];
			count++;
			count++;
			instancedata.m_iIsEP = (int)insdata[i][count++];
			count+=5;
			instancedata.m_ScoreMax = (int)insdata[i][count++];
			count+=8;

			// The sort index is read only from version 5 onward; older tables default it to 0.
			if( insdata.m_iTableVersion >= 5 )
				instancedata.m_SortIndex = (int)insdata[i][count++];
			else
				instancedata.m_SortIndex = 0;
			
			script.m_pInstanceData[i+1] = instancedata;
		}
		
		// A warp row is 15 int columns, or 16 from version 4. The mission id is at index 10, and
		// the cost is always the last column.
		script.m_pWarpData = new WarpElement[warpdata.m_iTableSize+1];
		for( int i=0; i<warpdata.m_iTableSize; i++ ) {
			int count = 0;
			WarpElement warp = new WarpElement();
			warp.m_iWarpNumber = (int)warpdata[i][count++];
			warp.m_iWarpGroupType = (int)warpdata[i][count++];
			warp.m_iNpcNumber = (int)warpdata[i][count++];
			warp.m_iIsInstance = (int)warpdata[i][count++];
			warp.m_iToMapNum = (int)warpdata[i][count++];
			warp.m_iToX = (int)warpdata[i][count++];
			warp.m_iToY = (int)warpdata[i][count++];
			warp.m_iToZ = (int)warpdata[i][count++];
			warp.m_iLimit_Level = (int)warpdata[i][count++];
			warp.m_iLimit_TaskID = (int)warpdata[i][count++];
		
			// The mission id sits in the middle of the row, so when it is present every later
			// column shifts by one.
			if( warpdata.m_iTableVersion >= 4 ) {
				warp.m_iMissionID = (int)warpdata[i][count++];
			}

			// From version 4 onward, the item limit columns start at index 11 rather than 10.
			warp.m_iLimit_ItemType = (int)warpdata[i][count++];
			warp.m_iLimit_ItemID = (int)warpdata[i][count++];
			warp.m_iLimit_UseItemType = (int)warpdata[i][count++];
			warp.m_iLimit_UseItemID = (int)warpdata[i][count++];
			warp.m_iCost = (int)warpdata[i][count++];
			script.m_pWarpData[i+1] = warp;
		}

		// Only column 0 of each name row is used.
		script.m_pWarpNameData = new NameStringElement[stringdata.m_iTableSize+1];
		for( int i=0; i<stringdata.m_iTableSize; i++ ) {
			NameStringElement n = new NameStringElement();
			n.m_pstrNameString=(string)stringdata[i][0];
			script.m_pWarpNameData[i+1] = n;
		}
	}
//-------------------------------------------------------------------
	static void CreateGuideTable( GuideTableScript script, Reader table, Reader stringtable ) {
		// A guide row is 41 columns: the name index, 36 quest entries and four trigger columns.
		// m_iQuest must already hold at least 36 entries.
		script.m_pGuideData = new GuideElement[table.m_iTableSize+1];
		for( int i=0; i<table.m_iTableSize; i++ ) {
			int count = 0;
			GuideElement element = new GuideElement();
			element.m_iNameIndex = (int)table[i][count++];
			for( int j=0; j<36; j++ ) {
				element.m_iQuest[j] = (int)table[i][count++];
			}
			element.m_iSelect = (int)table[i][count++];
			element.m_iLoginNomail = (int)table[i][count++];
			element.m_iLoginMail = (int)table[i][count++];
			element.m_iLevelUp = (int)table[i][count++];
			script.m_pGuideData[i+1] = element;
		}

		// Guide string rows are an int followed by a string.
		script.m_pGuideStringData = new GuideStringElement[stringtable.m_iTableSize+1];
		for( int i=0; i<stringtable.m_iTableSize; i++ ) {
			int count = 0;
			GuideStringElement element = new GuideStringElement();
			element.m_iNum = (int)stringtable[i][count++];
			element.m_pszString = (string)stringtable[i][count++];
			script.m_pGuideStringData[i+1] = element;
		}
	}
//-------------------------------------------------------------------
	static void CreateAnimationTable( AnimationTableScript script, Reader atable, Reader npctable, Reader nanotable ) {
		// All three animation arrays share one four-column layout: int, string, string, int. Empty
		// sequence names come back as "null", not as empty strings.
		script.m_pAvatarData = new AnimationElement[atable.m_iTableSize+1];
		for( int i=0; i<atable.m_iTableSize; i++ ) {
			int count = 0;
			AnimationElement ani = new AnimationElement();
			ani.m_iAniState=(int)atable[i][count++];
			ani.m_szSequenceName=(string)atable[i][count++];
			ani.m_szNextMotion=(string)atable[i][count++];
			ani.m_iEndOfSequence=(int)atable[i][count++];
			script.m_pAvatarData[i+1]=ani;
		}

		script.m_pNpcData = new AnimationElement[npctable.m_iTableSize+1];
		for( int i=0; i<npctable.m_iTableSize; i++ ) {
			int count = 0;
			AnimationElement ani = new AnimationElement();
			ani.m_iAniState=(int)npctable[i][count++];
			ani.m_szSequenceName=(string)npctable[i][count++];
			ani.m_szNextMotion=(string)npctable[i][count++];
			ani.m_iEndOfSequence=(int)npctable[i][count++];
			script.m_pNpcData[i+1]=ani;
		}

		script.m_pNanoData = new AnimationElement[nanotable.m_iTableSize+1];
		for( int i=0; i<nanotable.m_iTableSize; i++ ) {
			int count = 0;
			AnimationElement ani = new AnimationElement();
			ani.m_iAniState = (int)nanotable[i][count++];
			ani.m_szSequenceName = (string)nanotable[i][count++];
			ani.m_szNextMotion = (string)nanotable[i][count++];
			ani.m_iEndOfSequence = (int)nanotable[i][count++];
			script.m_pNanoData[i+1] = ani;
		}
	}
//-------------------------------------------------------------------
	static void CreateQuestItemTable( QuestItemTableScript script, Reader itemtable, Reader itemstring, Reader itemicon ) {
		// Quest item rows are six int columns with no version branches.
		script.m_pItemData = new QuestItemElement[itemtable.m_iTableSize+1];
		for( int i=0; i<itemtable.m_iTableSize; i++ ) {
			int count = 0;
			QuestItemElement item = new QuestItemElement();
			item.m_iItemNumber = (int)itemtable[i][count++];
			item.m_iItemName = (int)itemtable[i][count++];
			item.m_iComment = (int)itemtable[i][count++];
			item.m_iQuestStart = (int)itemtable[i][count++];
			item.m_iDelete = (int)itemtable[i][count++];
			item.m_iIcon = (int)itemtable[i][count++];
			script.m_pItemData[i+1] = item;
		}
		// The quest, chest and general item string tables use the same versioned layout as the NPC
		// and equipment string tables.
		script.m_pItemStringData = new StringTableElement[itemstring.m_iTableSize+1];
		for( int i=0; i<itemstring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)itemstring[i][count++];
			stringdata.m_strComment =(string)itemstring[i][count++];
			stringdata.m_strComment1 =(string)itemstring[i][count++];

			if( itemstring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)itemstring[i][count++];
			}
			if( itemstring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)itemstring[i][count++];
			}
			script.m_pItemStringData[i+1] = stringdata;
		}
		script.m_pItemIconData = new IconElement[itemicon.m_iTableSize+1];
		for( int i=0; i<itemicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)itemicon[i][count++];
			iconnumber.m_iIconNumber=(int)itemicon[i][count++];
			script.m_pItemIconData[i+1] = iconnumber;
		}
	}
//-------------------------------------------------------------------
	static void CreateChestItemTable( ChestItemTableScript script, Reader itemtable, Reader itemstring, Reader itemicon ) {
		// Chest rows are nine columns, or twelve from version 4. Before version 4, the check,
		// starter zone and level fields stay at their defaults.
		script.m_pItemData = new ChestItemElement[itemtable.m_iTableSize+1];
		for( int i=0; i<itemtable.m_iTableSize; i++ ) {
			int count = 0;
			ChestItemElement item = new ChestItemElement();
			item.m_iItemNumber = (int)itemtable[i][count++];
			item.m_iItemName = (int)itemtable[i][count++];
			item.m_iChestDesc = (int)itemtable[i][count++];
			item.m_iTradeAble = (int)itemtable[i][count++];
			item.m_iItemPrice = (int)itemtable[i][count++];
			item.m_iItemSellPrice = (int)itemtable[i][count++];
			item.m_iSellAble = (int)itemtable[i][count++];
			item.m_iStackNumber = (int)itemtable[i][count++];
			item.m_iIcon = (int)itemtable[i][count++];
			if( itemtable.m_iTableVersion >= 4 ) {
				item.m_iChestCheck = (int)itemtable[i][count++];
				item.m_iStarterZoneEnabled = (int)itemtable[i][count++];
				item.m_iLevelRequirement = (int)itemtable[i][count++];
			}
			script.m_pItemData[i+1] = item;
		}
		script.m_pItemStringData = new StringTableElement[itemstring.m_iTableSize+1];
		for( int i=0; i<itemstring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)itemstring[i][count++];
			stringdata.m_strComment =(string)itemstring[i][count++];
			stringdata.m_strComment1 =(string)itemstring[i][count++];
			if( itemstring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)itemstring[i][count++];
			}
			if( itemstring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)itemstring[i][count++];
			}
			script.m_pItemStringData[i+1] = stringdata;
		}
		script.m_pItemIconData = new IconElement[itemicon.m_iTableSize+1];
		for( int i=0; i<itemicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)itemicon[i][count++];
			iconnumber.m_iIconNumber=(int)itemicon[i][count++];
			script.m_pItemIconData[i+1] = iconnumber;
		}
	}
//-------------------------------------------------------------------
	static void CreateGeneralItemTable( GeneralItemTableScript script, Reader itemtable, Reader itemstring, Reader itemicon ) {
		// General item rows are thirteen columns, or sixteen from version 5.
		script.m_pItemData = new GeneralItemElement[itemtable.m_iTableSize+1];
		for( int i=0; i<itemtable.m_iTableSize; i++ ) {
			int count = 0;
			GeneralItemElement item = new GeneralItemElement();
			item.m_iItemNumber = (int)itemtable[i][count++];
			item.m_iItemName = (int)itemtable[i][count++];
			item.m_iComment = (int)itemtable[i][count++];
			item.m_iTradeAble = (int)itemtable[i][count++];
			item.m_iItemPrice = (int)itemtable[i][count++];
			item.m_iItemSellPrice = (int)itemtable[i][count++];
			item.m_iSellAble = (int)itemtable[i][count++];
			item.m_iStackNumber = (int)itemtable[i][count++];
			item.m_iBatteryRecharge = (int)itemtable[i][count++];
			item.m_iItemType = (int)itemtable[i][count++];
			item.m_iStimPackAttri = (int)itemtable[i][count++];
			item.m_iLinkSkill = (int)itemtable[i][count++];
			item.m_iIcon = (int)itemtable[i][count++];
			// Time, starter-zone and level columns are read only from version 5 onward.
			if( itemtable.m_iTableVersion >= 5 ) {
				item.m_Time = (int)itemtable[i][count++];
				item.m_iStarterZoneEnabled = (int)itemtable[i][count++];
				item.m_iLevelRequirement = (int)itemtable[i][count++];
			}
			script.m_pItemData[i+1] = item;
		}
		
		Logger.LogError("TesT");

		script.m_pItemStringData = new StringTableElement[itemstring.m_iTableSize+1];
		for( int i=0; i<itemstring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)itemstring[i][count++];
			stringdata.m_strComment =(string)itemstring[i][count++];
			stringdata.m_strComment1 =(string)itemstring[i][count++];
			if( itemstring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)itemstring[i][count++];
			}
			if( itemstring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)itemstring[i][count++];
			}
			script.m_pItemStringData[i+1] = stringdata;
		}
		script.m_pItemIconData = new IconElement[itemicon.m_iTableSize+1];
		for( int i=0; i<itemicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)itemicon[i][count++];
			iconnumber.m_iIconNumber=(int)itemicon[i][count++];
			script.m_pItemIconData[i+1] = iconnumber;
		}
	}
//-------------------------------------------------------------------
	static void CreateEmoteTable( EmoteTableScript script, Reader edata, Reader tdata ) {
		// Emote rows are six int columns with no version branches.
		script.m_pEmoteAnimationData = new EmoteAnimationElement[edata.m_iTableSize+1];
		for( int i=0; i<edata.m_iTableSize; i++ ) {
			int count = 0;
			EmoteAnimationElement emote = new EmoteAnimationElement();
			emote.m_iEmoteNumber = (int)edata[i][count++];
			emote.m_iUser = (int)edata[i][count++];
			emote.m_iAvatarAnimation = (int)edata[i][count++];
			emote.m_iNanoAnimation = (int)edata[i][count++];
			emote.m_iTexture = (int)edata[i][count++];
			emote.m_iDuration = (int)edata[i][count++];
			script.m_pEmoteAnimationData[i+1] = emote;
		}
		// Emote textures reuse MeshNameElement, so at version 1 the single texture name lands in
		// the male mesh model field.
		script.m_pEmoteTextureData = new MeshNameElement[tdata.m_iTableSize+1];
		for( int i=0; i<tdata.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)tdata[i][count++];
			if( tdata.m_iTableVersion == 1 ) {
				script.m_pEmoteTextureData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)tdata[i][count++];
				meshdata.m_pstrMTextureString2=(string)tdata[i][count++];
				meshdata.m_pstrFMeshModelString=(string)tdata[i][count++];
				meshdata.m_pstrFTextureString=(string)tdata[i][count++];
				meshdata.m_pstrFTextureString2=(string)tdata[i][count++];
				script.m_pEmoteTextureData[i+1] = meshdata;
			}
		}
	}
//-------------------------------------------------------------------
	static void CreateAvatarTable( AvatarTableScript script, Reader adata, Reader gdata ) {
		// Avatar rows are 19 columns, and only version 4 reads a twentieth. A version 5 avatar
		// table would therefore be read as 19 columns.
		script.m_pAvatarData = new AvatarElement[adata.m_iTableSize+1];
		for( int i=0; i<adata.m_iTableSize; i++ ) {
			int count = 0;
			AvatarElement avatar = new AvatarElement();
			avatar.m_iPower = (int)adata[i][count++];
			avatar.m_iAccuracy = (int)adata[i][count++];
			avatar.m_iProtection = (int)adata[i][count++];
			avatar.m_iDodge = (int)adata[i][count++];
			avatar.m_iRunSpeed = (int)adata[i][count++];
			avatar.m_iSwimSpeed = (int)adata[i][count++];
			avatar.m_iJumpHeight = (int)adata[i][count++];
			avatar.m_iJumpDistance = (int)adata[i][count++];
			avatar.m_iViewAngle = (int)adata[i][count++];
			avatar.m_iViewDistance = (int)adata[i][count++];
			avatar.m_iAtkRange = (int)adata[i][count++];
			avatar.m_iAtkAngle = (int)adata[i][count++];
			avatar.m_iEffectArea = (int)adata[i][count++];
			avatar.m_iTargetMode = (int)adata[i][count++];
			avatar.m_iTargetNumber = (int)adata[i][count++];
			avatar.m_iInitialTime = (int)adata[i][count++];
			avatar.m_iDeliverTime = (int)adata[i][count++];
			avatar.m_iDelayTime = (int)adata[i][count++];
			avatar.m_iDurationTime = (int)adata[i][count++];

			// The bonus column is read only when the version is exactly 4.
			if( adata.m_iTableVersion == 4 ) {
				avatar.m_iBonusUp = (int)adata[i][count++];
			}
			script.m_pAvatarData[i+1] = avatar;
		}
		// Grow rows are 13 columns, or 15 at version 5 exactly.
		script.m_pAvatarGrowData = new AvatarGrowElement[gdata.m_iTableSize+1];
		for( int i=0; i<gdata.m_iTableSize; i++ ) {
			int count = 0;
			AvatarGrowElement grow = new AvatarGrowElement();
			grow.m_iLevel = (int)gdata[i][count++];
			grow.m_iHpUp = (int)gdata[i][count++];
			grow.m_iMaxHP = (int)gdata[i][count++];
			grow.m_iAccuracy = (int)gdata[i][count++];
			grow.m_iDodge = (int)gdata[i][count++];
			grow.m_iPower = (int)gdata[i][count++];
			grow.m_iProtection = (int)gdata[i][count++];
			grow.m_iReqBlob_NanoCreate = (int)gdata[i][count++];
			grow.m_iReqBlob_NanoTune = (int)gdata[i][count++];
			grow.m_iFMLimit = (int)gdata[i][count++];
			grow.m_iMobFM = (int)gdata[i][count++];
			grow.m_iNanoQuestTaskID = (int)gdata[i][count++];
			grow.m_iNanoID = (int)gdata[i][count++];
			// The two extra grow columns are read only when the version is exactly 5.
			if( gdata.m_iTableVersion == 5 ) {
				grow.m_iBonusFM = (int)gdata[i][count++];
				grow.m_iDeathFM = (int)gdata[i][count++];
			}
			script.m_pAvatarGrowData[i+1] = grow;
		}
	}
//-------------------------------------------------------------------
	static void CreateChatTable( ChatTableScript script, Reader fdata, Reader sdata, Reader tdata, Reader chat, Reader chatstring, Reader classdata, Reader emote ) {
		// The three chat levels share one 33-column layout: the string index, two condition
		// numbers and 30 next-item links. m_iNextItem must hold at least 30 entries.
		script.m_pFirstChatData = new ChatTableElement[fdata.m_iTableSize+1];
		for( int i=0; i<fdata.m_iTableSize; i++ ) {
			int count = 0;
			ChatTableElement item = new ChatTableElement();
			item.m_iItemStringIndex = (int)fdata[i][count++];
			item.m_iItemConditionNum = (int)fdata[i][count++];
			item.m_iItemConditionNum2 = (int)fdata[i][count++];
			for( int j=0; j<30; j++ ) {
				item.m_iNextItem[j]=(int)fdata[i][count++];
			}
			script.m_pFirstChatData[i+1] = item;
		}
		script.m_pSecondChatData = new ChatTableElement[sdata.m_iTableSize+1];
		for( int i=0; i<sdata.m_iTableSize; i++ ) {
			int count = 0;
			ChatTableElement item = new ChatTableElement();
			item.m_iItemStringIndex = (int)sdata[i][count++];
			item.m_iItemConditionNum = (int)sdata[i][count++];
			item.m_iItemConditionNum2 = (int)sdata[i][count++];
			for( int j=0; j<30; j++ ) {
				item.m_iNextItem[j]=(int)sdata[i][count++];
			}
			script.m_pSecondChatData[i+1] = item;
		}
		script.m_pThirdChatData = new ChatTableElement[tdata.m_iTableSize+1];
		for( int i=0; i<tdata.m_iTableSize; i++ ) {
			int count = 0;
			ChatTableElement item = new ChatTableElement();
			item.m_iItemStringIndex = (int)tdata[i][count++];
			item.m_iItemConditionNum = (int)tdata[i][count++];
			item.m_iItemConditionNum2 = (int)tdata[i][count++];
			for( int j=0; j<30; j++ ) {
				item.m_iNextItem[j]=(int)tdata[i][count++];
			}
			script.m_pThirdChatData[i+1] = item;
		}
		// Chat strings are stored in MeshNameElement and follow the mesh version rule, so at
		// version 1 each text sits in the male mesh model field.
		script.m_pChatStringData = new MeshNameElement[chatstring.m_iTableSize+1];
		for( int i=0; i<chatstring.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)chatstring[i][count++];
			if( chatstring.m_iTableVersion == 1 ) {
				script.m_pChatStringData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)chatstring[i][count++];
				meshdata.m_pstrMTextureString2=(string)chatstring[i][count++];
				meshdata.m_pstrFMeshModelString=(string)chatstring[i][count++];
				meshdata.m_pstrFTextureString=(string)chatstring[i][count++];
				meshdata.m_pstrFTextureString2=(string)chatstring[i][count++];
				script.m_pChatStringData[i+1] = meshdata;
			}
		}
		// Menu chat rows are ten int columns, stored in ten separate fields rather than an array.
		script.m_pMenuChatData = new MenuChatTableElement[chat.m_iTableSize+1];
		for( int i=0; i<chat.m_iTableSize; i++ ) {
			int count = 0;
			MenuChatTableElement item = new MenuChatTableElement();
			item.m_iChatNum1 = (int)chat[i][count++];
			item.m_iChatNum2 = (int)chat[i][count++];
			item.m_iChatNum3 = (int)chat[i][count++];
			item.m_iChatNum4 = (int)chat[i][count++];
			item.m_iChatNum5 = (int)chat[i][count++];
			item.m_iChatNum6 = (int)chat[i][count++];
			item.m_iChatNum7 = (int)chat[i][count++];
			item.m_iChatNum8 = (int)chat[i][count++];
			item.m_iChatNum9 = (int)chat[i][count++];
			item.m_iChatNum10 = (int)chat[i][count++];
			script.m_pMenuChatData[i+1] = item;
		}
		// Class link rows are two ints: the chat string and the linked chat number.
		script.m_pMenuChatClassData = new MenuChatClassElement[classdata.m_iTableSize+1];
		for( int i=0; i<classdata.m_iTableSize; i++ ) {
			int count = 0;
			MenuChatClassElement item = new MenuChatClassElement();
			item.m_iChatString = (int)classdata[i][count++];
			item.m_iLinkChatNum = (int)classdata[i][count++];
			script.m_pMenuChatClassData[i+1] = item;
		}
		// Emote link rows hold one int each.
		script.m_pMenuChatEmoteData = new MenuChatEmoteElement[emote.m_iTableSize+1];
		for( int i=0; i<emote.m_iTableSize; i++ ) {
			int count = 0;
			MenuChatEmoteElement item = new MenuChatEmoteElement();
			item.m_iLinkEmoteNum = (int)emote[i][count++];
			script.m_pMenuChatEmoteData[i+1] = item;
		}
	}
//-------------------------------------------------------------------
	static void CreateNameTable( NameTableScript script, Reader firstname, Reader midname, Reader lastname ) {
		// Each name array keeps slot 0 empty, so a list of 10 names fills indexes 1 to 10.
		script.m_pFirstName = new NameStringElement[firstname.m_iTableSize+1];
		for( int i=0; i<firstname.m_iTableSize; i++ ) {
			NameStringElement n = new NameStringElement();
			n.m_pstrNameString=(string)firstname[i][0];
			script.m_pFirstName[i+1] = n;
		}
		script.m_pMiddleName = new NameStringElement[midname.m_iTableSize+1];
		for( int i=0; i<midname.m_iTableSize; i++ ) {
			NameStringElement n = new NameStringElement();
			n.m_pstrNameString=(string)midname[i][0];
			script.m_pMiddleName[i+1] = n;
		}
		script.m_pLastName = new NameStringElement[lastname.m_iTableSize+1];
		for( int i=0; i<lastname.m_iTableSize; i++ ) {
			NameStringElement n = new NameStringElement();
			n.m_pstrNameString=(string)lastname[i][0];
			script.m_pLastName[i+1] = n;
		}
	}
//-------------------------------------------------------------------
	static void CreateEquipTable( EquipmentItemTableScript script, Reader itemtable, Reader itemstring, Reader itemicon, Reader itemsound, Reader itemcmesh ) {
		// Tables below version 5 return early, before any array is assigned. All of this table's
		// arrays are then left unset, including the string, mesh, icon and sound arrays.
		if( itemtable.m_iTableVersion < 5 ) {
			Logger.Log("itemtable can not convert table. because not match version");
			return;
		}
		// A version 5 item row has 41 base columns. The optional groups make it 42 at version 6,
		// 45 at version 7, 47 at version 8 and 48 from version 9; traced at version 8, m_iSound2
		// is index 46.
		script.m_pItemData = new ItemElement[itemtable.m_iTableSize+1];
		for( int i=0; i<itemtable.m_iTableSize; i++ ) {
			int count = 0;
			ItemElement item = new ItemElement();
			item.m_iItemNumber = (int)itemtable[i][count++];
			item.m_iItemName = (int)itemtable[i][count++];
			item.m_iComment = (int)itemtable[i][count++];
			item.m_iTradeAble = (int)itemtable[i][count++];
			item.m_iItemPrice = (int)itemtable[i][count++];
			item.m_iItemSellPrice = (int)itemtable[i][count++];
			item.m_iSellAble = (int)itemtable[i][count++];
			item.m_iStackNumber = (int)itemtable[i][count++];
			item.m_iEquipLoc = (int)itemtable[i][count++];
			item.m_iEquipType = (int)itemtable[i][count++];
			item.m_ibattery = (int)itemtable[i][count++];
			item.m_iBatteryDrain = (int)itemtable[i][count++];
			item.m_iMinReqLev = (int)itemtable[i][count++];
			item.m_iReqSex = (int)itemtable[i][count++];
			item.m_iMentor = (int)itemtable[i][count++];
			item.m_iAtkRange = (int)itemtable[i][count++];
			item.m_iAtkAngle = (int)itemtable[i][count++];
			item.m_iEffectArea = (int)itemtable[i][count++];
			item.m_iTargetMode = (int)itemtable[i][count++];
			item.m_iTargetNumber = (int)itemtable[i][count++];
			item.m_iInitalTime = (int)itemtable[i][count++];
			item.m_iDeliverTime = (int)itemtable[i][count++];
			item.m_iDelayTime = (int)itemtable[i][count++];
			item.m_iDurationTime = (int)itemtable[i][count++];
			item.m_iUp_power = (int)itemtable[i][count++];
			item.m_iUp_accuracy = (int)itemtable[i][count++];
			item.m_iUp_protection = (int)itemtable[i][count++];
			item.m_iUp_dodge = (int)itemtable[i][count++];
			item.m_iUp_runSpeed = (int)itemtable[i][count++];
			item.m_iUp_swimSpeed = (int)itemtable[i][count++];
			item.m_iUp_jumpHeight = (int)itemtable[i][count++];
			item.m_iUp_jumpDistance = (int)itemtable[i][count++];
			item.m_iUp_atkRate = (int)itemtable[i][count++];
			item.m_iUp_effectArea = (int)itemtable[i][count++];
			item.m_iUp_addFusionMatter = (int)itemtable[i][count++];
			item.m_iUp_addCandy = (int)itemtable[i][count++];
			item.m_iUp_addItemfind = (int)itemtable[i][count++];
			item.m_iMesh = (int)itemtable[i][count++];
			item.m_iIcon = (int)itemtable[i][count++];
			item.m_iEffect1 = (int)itemtable[i][count++];
			item.m_iSound1 = (int)itemtable[i][count++];
			// Optional columns are added by version in cumulative order: 6 adds rarity, 7 adds
			// three rates, 8 adds second effect and sound, 9 adds starter zone.
			if( itemtable.m_iTableVersion >= 6 ) {
				item.m_iRarity = (int)itemtable[i][count++];
			}
			if( itemtable.m_iTableVersion >= 7 ) {
				item.m_iPointRat = (int)itemtable[i][count++];
				item.m_iGroupRat = (int)itemtable[i][count++];
				item.m_iDefenseRat = (int)itemtable[i][count++];
			}
			if( itemtable.m_iTableVersion >= 8 ) {
				item.m_iEffect2 = (int)itemtable[i][count++];
				item.m_iSound2 = (int)itemtable[i][count++];
			}
			if( itemtable.m_iTableVersion >= 9 ) {
				item.m_iStarterZoneEnabled = (int)itemtable[i][count++];
			}
			script.m_pItemData[i+1] = item;
		}
		// The string rows are checked against itemstring's own version, which is separate from the
		// version 5 minimum of the item table.
		script.m_pItemStringData = new StringTableElement[itemstring.m_iTableSize+1];
		for( int i=0; i<itemstring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)itemstring[i][count++];
			stringdata.m_strComment =(string)itemstring[i][count++];
			stringdata.m_strComment1 =(string)itemstring[i][count++];
			if( itemstring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)itemstring[i][count++];
			}
			if( itemstring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)itemstring[i][count++];
			}
			script.m_pItemStringData[i+1] = stringdata;
		}
		// The mesh table is the last parameter but is read before the icon and sound tables. The
		// order among these arrays has no effect, because each one reads only its own Reader.
		script.m_pItemMeshData = new MeshNameElement[itemcmesh.m_iTableSize+1];
		for( int i=0; i<itemcmesh.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)itemcmesh[i][count++];
			if( itemcmesh.m_iTableVersion == 1 ) {
				script.m_pItemMeshData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)itemcmesh[i][count++];
				meshdata.m_pstrMTextureString2=(string)itemcmesh[i][count++];
				meshdata.m_pstrFMeshModelString=(string)itemcmesh[i][count++];
				meshdata.m_pstrFTextureString=(string)itemcmesh[i][count++];
				meshdata.m_pstrFTextureString2=(string)itemcmesh[i][count++];
				script.m_pItemMeshData[i+1] = meshdata;
			}
		}
		script.m_pItemIconData = new IconElement[itemicon.m_iTableSize+1];
		for( int i=0; i<itemicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)itemicon[i][count++];
			iconnumber.m_iIconNumber=(int)itemicon[i][count++];
			script.m_pItemIconData[i+1] = iconnumber;
		}
		// Sound rows are three string columns with no version branches.
		script.m_pItemSoundData = new SoundElement[itemsound.m_iTableSize+1];
		for( int i=0; i<itemsound.m_iTableSize; i++ ) {
			int count = 0;
			SoundElement sounddata = new SoundElement();
			sounddata.m_pstrSoundString1=(string)itemsound[i][count++];
			sounddata.m_pstrSoundString2=(string)itemsound[i][count++];
			sounddata.m_pstrSoundString3=(string)itemsound[i][count++];
			script.m_pItemSoundData[i+1] = sounddata;
		}
	}
//-------------------------------------------------------------------	
	static void CreateNpc( NpcTableScript script, 
							Reader npctable, Reader npcstring, 
							Reader npcicon, Reader npcbarker, 
							Reader npcmesh, Reader npcGroup,
							Reader serstring) {
		// Only versions 16 and 17 are accepted. Any other version returns before any NPC array is
		// assigned. Version 17 adds the service number column.
		if( npctable.m_iTableVersion != 17 && npctable.m_iTableVersion != 16) {
			Logger.Log("can not convert npc table. because not match version "+npctable.m_iTableVersion);
			return;
		}
		// A version 16 NPC row is 69 columns, and version 17 adds a seventieth. Four of these
		// columns are read as floats: the scale at index 18 and the three animation speeds at
		// indexes 25 to 27.
		script.m_pNpcData = new NpcTableElement[npctable.m_iTableSize+1];
		for( int i=0; i<npctable.m_iTableSize; i++ ) {
			int count = 0;
			NpcTableElement npc = new NpcTableElement();
			npc.m_iNpcNumber= (int)npctable[i][count++];
			npc.m_iDifficulty= (int)npctable[i][count++];
			npc.m_iNpcName= (int)npctable[i][count++];
			npc.m_iComment= (int)npctable[i][count++];
			npc.m_iTeam= (int)npctable[i][count++];
			npc.m_iNpcLevel= (int)npctable[i][count++];
			npc.m_iNpcType= (int)npctable[i][count++];
			npc.m_iHNpc= (int)npctable[i][count++];
			npc.m_iHNpcNum= (int)npctable[i][count++];
			npc.m_iNpcStyle= (int)npctable[i][count++];			
			npc.m_iLegStyle= (int)npctable[i][count++];
			npc.m_iAiType= (int)npctable[i][count++];
			npc.m_iHP= (int)npctable[i][count++];
			npc.m_iHPRegen= (int)npctable[i][count++];
			npc.m_iDropType= (int)npctable[i][count++];
			npc.m_iRegenTime= (int)npctable[i][count++];
			npc.m_iHeight= (int)npctable[i][count++];
			npc.m_iRadius= (int)npctable[i][count++];
			// (float) is an unboxing cast here, so this column must have the FLOAT type byte. A
			// boxed int would throw InvalidCastException instead of being converted.
			npc.m_fScale= (float)npctable[i][count++];
			npc.m_iPower= (int)npctable[i][count++];
			npc.m_iAccuracy= (int)npctable[i][count++];
			npc.m_iProtection= (int)npctable[i][count++];
			npc.m_iDodge= (int)npctable[i][count++];
			npc.m_iWalkSpeed= (int)npctable[i][count++];
			npc.m_iRunSpeed= (int)npctable[i][count++];
			npc.m_fAnimationSpeed= (float)npctable[i][count++];
			npc.m_fWalkAnimationSpeed= (float)npctable[i][count++];
			npc.m_fRunAnimationSpeed= (float)npctable[i][count++];
			npc.m_iSwimSpeed= (int)npctable[i][count++];
			npc.m_iJumpHeight=(int)npctable[i][count++];
			npc.m_iJumpDistance= (int)npctable[i][count++];
			npc.m_iSightRange= (int)npctable[i][count++];
			npc.m_iIdleRange= (int)npctable[i][count++];
			npc.m_iCombatRange= (int)npctable[i][count++];
			npc.m_iAtkRange= (int)npctable[i][count++];
			npc.m_iAtkAngle= (int)npctable[i][count++];
			npc.m_iEffectArea= (int)npctable[i][count++];
			npc.m_iTargetMode= (int)npctable[i][count++];
			npc.m_iTargetNumber= (int)npctable[i][count++];
			npc.m_iInitalTime= (int)npctable[i][count++];
			npc.m_iDeliverTime= (int)npctable[i][count++];
			npc.m_iDelayTime= (int)npctable[i][count++];
			npc.m_iDurationTime= (int)npctable[i][count++];
			npc.m_iMegaType= (int)npctable[i][count++];
			npc.m_iMegaTypeProb= (int)npctable[i][count++];
			npc.m_iMegaAni= (int)npctable[i][count++];
			npc.m_iMegaString= (int)npctable[i][count++];
			npc.m_iCorruptionType= (int)npctable[i][count++];
			npc.m_iCorruptionTypeProb= (int)npctable[i][count++];
			npc.m_iCorruptionString= (int)npctable[i][count++];
			npc.m_iActiveSkill1= (int)npctable[i][count++];
			npc.m_iActiveSkill1Prob= (int)npctable[i][count++];
			npc.m_iActiveSkill1Ani= (int)npctable[i][count++];
			npc.m_iActiveSkill1String= (int)npctable[i][count++];
			npc.m_iActiveSkill2= (int)npctable[i][count++];
			npc.m_iActiveSkill2Prob= (int)npctable[i][count++];
			npc.m_iActiveSkill2Ani= (int)npctable[i][count++];
			npc.m_iActiveSkill2String= (int)npctable[i][count++];
			npc.m_iSupportSkill= (int)npctable[i][count++];
			npc.m_iSupportSkillAni= (int)npctable[i][count++];
			npc.m_iSupportSkillString= (int)npctable[i][count++];
			npc.m_iPassiveBuff= (int)npctable[i][count++];
			npc.m_iMesh= (int)npctable[i][count++];
			npc.m_iIcon1= (int)npctable[i][count++];
			npc.m_iMapIcon= (int)npctable[i][count++];
			npc.m_iEffect= (int)npctable[i][count++];
			npc.m_iSound= (int)npctable[i][count++];
			npc.m_iBarkerType= (int)npctable[i][count++];
			npc.m_iBarkerNumber= (int)npctable[i][count++];
			// Version 16 leaves m_iServiceNumber at its default. The check uses >=, but only 16
			// and 17 get past the guard at the top.
			if( npctable.m_iTableVersion >= 17 ) {
				npc.m_iServiceNumber = (int)npctable[i][count++];
			}
			script.m_pNpcData[i+1] = npc;
		}
		// The companion tables are read against their own versions; only the NPC table's version
		// is checked by the guard.
		script.m_pNpcStringData = new StringTableElement[npcstring.m_iTableSize+1];
		for( int i=0; i<npcstring.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)npcstring[i][count++];
			stringdata.m_strComment =(string)npcstring[i][count++];
			stringdata.m_strComment1 =(string)npcstring[i][count++];
			if( npcstring.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)npcstring[i][count++];
			}
			if( npcstring.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)npcstring[i][count++];
			}
			script.m_pNpcStringData[i+1] = stringdata;
		}
		// Barker strings use the same versioned string layout as the NPC strings, checked against
		// the barker Reader's own version.
		script.m_pNpcBarkerData = new StringTableElement[npcbarker.m_iTableSize+1];
		for( int i=0; i<npcbarker.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)npcbarker[i][count++];
			stringdata.m_strComment =(string)npcbarker[i][count++];
			stringdata.m_strComment1 =(string)npcbarker[i][count++];
			if( npcbarker.m_iTableVersion >= 2 ) {
				stringdata.m_strComment2 =(string)npcbarker[i][count++];
			}
			if( npcbarker.m_iTableVersion >= 3 ) {
				stringdata.m_iExtraNumber = (int)npcbarker[i][count++];
			}
			script.m_pNpcBarkerData[i+1] = stringdata;
		}
		script.m_pNpcMeshData = new MeshNameElement[npcmesh.m_iTableSize+1];
		for( int i=0; i<npcmesh.m_iTableSize; i++ ) {
			int count = 0;
			MeshNameElement meshdata = new MeshNameElement();
			meshdata.m_pstrMMeshModelString=(string)npcmesh[i][count++];
			if( npcmesh.m_iTableVersion == 1 ) {
				script.m_pNpcMeshData[i+1] = meshdata;
			}
			else {
				meshdata.m_pstrMTextureString=(string)npcmesh[i][count++];
				meshdata.m_pstrMTextureString2=(string)npcmesh[i][count++];
				meshdata.m_pstrFMeshModelString=(string)npcmesh[i][count++];
				meshdata.m_pstrFTextureString=(string)npcmesh[i][count++];
				meshdata.m_pstrFTextureString2=(string)npcmesh[i][count++];
				script.m_pNpcMeshData[i+1] = meshdata;
			}
		}
		script.m_pNpcIconData = new IconElement[npcicon.m_iTableSize+1];
		for( int i=0; i<npcicon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)npcicon[i][count++];
			iconnumber.m_iIconNumber=(int)npcicon[i][count++];
			script.m_pNpcIconData[i+1] = iconnumber;
		}
		// Group rows are five member ints, stored in five named fields.
		script.m_pNpcGroupData = new NpcGroupTableElement[npcGroup.m_iTableSize+1];
		for( int i=0; i<npcGroup.m_iTableSize; i++ ) {
			int count = 0;
			NpcGroupTableElement npcgroup = new NpcGroupTableElement();
			npcgroup.iMember1=(int)npcGroup[i][count++];
			npcgroup.iMember2=(int)npcGroup[i][count++];
			npcgroup.iMember3=(int)npcGroup[i][count++];
			npcgroup.iMember4=(int)npcGroup[i][count++];
			npcgroup.iMember5=(int)npcGroup[i][count++];
			script.m_pNpcGroupData[i+1] = npcgroup;
		}
		// Service rows are an int followed by a string.
		script.m_pNpcServiceData = new ServiceString[serstring.m_iTableSize+1];
		for( int i=0; i<serstring.m_iTableSize; i++ ) {
			int count = 0;
			ServiceString sstring = new ServiceString();
			sstring.iMember=(int)serstring[i][count++];
			sstring.m_strService=(string)serstring[i][count++];
			script.m_pNpcServiceData[i+1] = sstring;
		}
	}
//-------------------------------------------------------------------
	static void CreateXcomTable( XComTableScript script, Reader data ) {
		// XCom rows are eight columns, plus the warp number only at version 2. Versions above 2
		// read eight columns.
		script.m_pXComData = new XComElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			XComElement xcom = new XComElement();
			xcom.m_iXcomNumber =(int)data[i][count++];
			xcom.m_iXpos =(int)data[i][count++];
			xcom.m_iYpos =(int)data[i][count++];
			xcom.m_iZpos =(int)data[i][count++];
			xcom.m_iZone =(int)data[i][count++];
			xcom.m_iFree =(int)data[i][count++];
			xcom.m_iRegenRangeMin =(int)data[i][count++];
			xcom.m_iRegenRangeMax =(int)data[i][count++];
			// The warp number is read only when the version is exactly 2.
			if( data.m_iTableVersion == 2 ) {
				xcom.m_iWarpNumber =(int)data[i][count++];
			}
			script.m_pXComData[i+1] = xcom;
		}
	}
//-------------------------------------------------------------------
	static void CreateVendorTable( VendorTableScript script, Reader data ) {
		// Vendor rows are five ints: NPC, sort number, item type, item id and sell cost.
		script.m_pItemData = new VendorItemElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			VendorItemElement item = new VendorItemElement();
			item.m_iNpcNumber =(int)data[i][count++];
			item.m_iSortNumber =(int)data[i][count++];
			item.m_iItemType =(int)data[i][count++];
			item.m_iitemID =(int)data[i][count++];
			item.m_iSellCost =(int)data[i][count++];
			script.m_pItemData[i+1] = item;
		}
	}
//-------------------------------------------------------------------
	static void CreateCreationItemTable( CreationItemTableScript script, Reader data ) {
		// Creation rows list five male slots, then five female slots, then a weapon, eleven ints
		// in all.
		script.m_pCreationItemData = new CreationItemElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			CreationItemElement item = new CreationItemElement();
			item.m_iShirtM =(int)data[i][count++];
			item.m_iPantsM =(int)data[i][count++];
			item.m_iShoesM =(int)data[i][count++];
			item.m_iHairM =(int)data[i][count++];
			item.m_iFaceM =(int)data[i][count++];
			item.m_iShirtF =(int)data[i][count++];
			item.m_iPantsF =(int)data[i][count++];
			item.m_iShoesF =(int)data[i][count++];
			item.m_iHairF =(int)data[i][count++];
			item.m_iFaceF =(int)data[i][count++];
			item.m_iWeapon =(int)data[i][count++];
			script.m_pCreationItemData[i+1] = item;
		}
	}
//-------------------------------------------------------------------
	static void CreateFirstUseTable( FirstUseTableScript script, 
	Reader data, Reader stringdata ) {
		// FirstUse rows are five ints. The paired string table below uses the common versioned
		// string layout.
		script.m_pFirstUseData = new FirstUseTableElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			FirstUseTableElement item = new FirstUseTableElement();
			item.m_iString =(int)data[i][count++];
			item.m_iCompDuration =(int)data[i][count++];
			item.m_iIconDuration =(int)data[i][count++];
			item.m_iHelpSub =(int)data[i][count++];
			item.m_iHelpMain =(int)data[i][count++];
			script.m_pFirstUseData[i+1] = item;
		}
		script.m_pFirstUseString = new StringTableElement[stringdata.m_iTableSize+1];
		for( int i=0; i<stringdata.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata2 = new StringTableElement();
			stringdata2.m_strName=(string)stringdata[i][count++];
			stringdata2.m_strComment =(string)stringdata[i][count++];
			stringdata2.m_strComment1 =(string)stringdata[i][count++];
			if( stringdata.m_iTableVersion >= 2 ) {
				stringdata2.m_strComment2 =(string)stringdata[i][count++];
			}
			if( stringdata.m_iTableVersion >= 3 ) {
				stringdata2.m_iExtraNumber = (int)stringdata[i][count++];
			}
			script.m_pFirstUseString[i+1] = stringdata2;
		}
	}
//-------------------------------------------------------------------
	static void CreateRulesTable( RulesTableScript script, 
	Reader data, Reader stringdata ) {
		// Rules rows are four ints: string, image, previous and next.
		script.m_pRulesData = new RulesTableElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			RulesTableElement item = new RulesTableElement();
			item.m_iString =(int)data[i][count++];
			item.m_iImage =(int)data[i][count++];
			item.m_iPrev =(int)data[i][count++];
			item.m_iNext =(int)data[i][count++];
			script.m_pRulesData[i+1] = item;
		}
		script.m_pRulesString = new StringTableElement[stringdata.m_iTableSize+1];
		for( int i=0; i<stringdata.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata2 = new StringTableElement();
			stringdata2.m_strName=(string)stringdata[i][count++];
			stringdata2.m_strComment =(string)stringdata[i][count++];
			stringdata2.m_strComment1 =(string)stringdata[i][count++];
			if( stringdata.m_iTableVersion >= 2 ) {
				stringdata2.m_strComment2 =(string)stringdata[i][count++];
			}
			if( stringdata.m_iTableVersion >= 3 ) {
				stringdata2.m_iExtraNumber = (int)stringdata[i][count++];
			}
			script.m_pRulesString[i+1] = stringdata2;
		}
	}
//-------------------------------------------------------------------
	static void CreateHelpTable(HelpTableScript script, 
	Reader data, Reader stringdata,
	Reader data1, Reader data2, Reader stringdata1) {
		// Help rows are two ints, a title start string and a sub end string.
		script.m_pHelpData = new HelpTableElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			HelpTableElement item = new HelpTableElement();
			item.m_iTitleStartString =(int)data[i][count++];
			item.m_iSubEndString =(int)data[i][count++];
			script.m_pHelpData[i+1] = item;
		}
		script.m_pHelpString = new StringTableElement[stringdata.m_iTableSize+1];
		for( int i=0; i<stringdata.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata2 = new StringTableElement();
			stringdata2.m_strName=(string)stringdata[i][count++];
			stringdata2.m_strComment =(string)stringdata[i][count++];
			stringdata2.m_strComment1 =(string)stringdata[i][count++];
			if( stringdata.m_iTableVersion >= 2 ) {
				stringdata2.m_strComment2 =(string)stringdata[i][count++];
			}
			if( stringdata.m_iTableVersion >= 3 ) {
				stringdata2.m_iExtraNumber = (int)stringdata[i][count++];
			}
			script.m_pHelpString[i+1] = stringdata2;
		}
		// Page rows hold a start and an end content index. The page description rows below are
		// four ints each.
		script.m_pHelpPageData = new HelpPageTableElement[data1.m_iTableSize+1];
		for( int i=0; i<data1.m_iTableSize; i++ ) {
			int count = 0;
			HelpPageTableElement item = new HelpPageTableElement();
			item.m_iStartContent =(int)data1[i][count++];
			item.m_iEndContent =(int)data1[i][count++];
			script.m_pHelpPageData[i+1] = item;
		}
		script.m_pHelpPageDescData = new HelpPageDescTableElement[data2.m_iTableSize+1];
		for( int i=0; i<data2.m_iTableSize; i++ ) {
			int count = 0;
			HelpPageDescTableElement item = new HelpPageDescTableElement();
			item.m_iType =(int)data2[i][count++];
			item.m_iSize =(int)data2[i][count++];
			item.m_iColor =(int)data2[i][count++];
			item.m_iString =(int)data2[i][count++];
			script.m_pHelpPageDescData[i+1] = item;
		}
		script.m_pHelpPageString = new StringTableElement[stringdata1.m_iTableSize+1];
		for( int i=0; i<stringdata1.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata2 = new StringTableElement();
			stringdata2.m_strName=(string)stringdata1[i][count++];
			stringdata2.m_strComment =(string)stringdata1[i][count++];
			stringdata2.m_strComment1 =(string)stringdata1[i][count++];
			if( stringdata1.m_iTableVersion >= 2 ) {
				stringdata2.m_strComment2 =(string)stringdata1[i][count++];
			}
			if( stringdata1.m_iTableVersion >= 3 ) {
				stringdata2.m_iExtraNumber = (int)stringdata1[i][count++];
			}
			script.m_pHelpPageString[i+1] = stringdata2;
		}
	}
//-------------------------------------------------------------------
	static void CutSceneTable( CutSceneTableScript script, Reader data ) {
		// Cut scene text is grouped by event. A first pass counts lines per event to size each
		// event's array, and a second pass adds each line through the script. Column 0 is the
		// event, column 1 the line number, column 2 the text.
		int iEvent, iLine;
		string strText;
		// Counting pass: rows with events 7, 7 and 9 give counts {7: 2, 9: 1}, which later size
		// two scene elements to 2 and 1 lines.
		Dictionary<int, int> EventCount = new Dictionary<int, int>();

		for( int i=0; i<data.m_iTableSize; i++ ) {
			// Event numbers need not be sorted or contiguous; any int read from column 0 becomes a
			// key.
			iEvent = (int)data[i][0];
			iLine = (int)data[i][1];

			if( EventCount.ContainsKey(iEvent) ) {
				EventCount[iEvent]++;
			}
			else {
				EventCount.Add(iEvent, 1);
			}
		}

		// The order of the scene array follows the dictionary's enumeration order, not event
		// number, and the array starts at 0 with no empty first slot.
		IDictionaryEnumerator EventEnum = EventCount.GetEnumerator();
		// With no rows, the dictionary is empty and the scene array has length 0, and the second
		// loop then adds nothing.
		script.m_SceneData = new CutSceneElement[EventCount.Count];
		for( int i=0; i<script.m_SceneData.Length; i++ ) {
			if( !EventEnum.MoveNext() ) break;	// That can't be possible
			script.m_SceneData[i] = new CutSceneElement();
			// The non-generic enumerator yields keys and values as object, so both are unboxed
			// back to int here.
			script.m_SceneData[i].m_iEvent = (int)EventEnum.Key;
			// Each text array is sized to its event's count but holds only null entries at this
			// point; the second pass supplies the lines.
			script.m_SceneData[i].m_TextElement = new CutSceneTableElement[(int)EventEnum.Value];
		}

		for( int i=0; i<data.m_iTableSize; i++ ) {
			iEvent = (int)data[i][0];
			iLine = (int)data[i][1];
			strText = (string)data[i][2];
			
			CutSceneTableElement element = new CutSceneTableElement();
			element.m_iLine = iLine;
			element.m_strText = strText;
			// Lines are handed over in row order together with their event number. The line number
			// from column 1 travels on the element and is not used as an index by this method.
			script.AddSceneTableElement(iEvent, element);
		}
	}
//-------------------------------------------------------------------
	static void CreateCombiningTable( CombiningTableScript script, Reader data ) {
		// A combining row is 8 columns: an int, five floats and two ints. The five float columns
		// must have the FLOAT type byte for the unboxing casts to succeed.
		script.m_pCombiningData = new CombiningElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			CombiningElement item = new CombiningElement();
			item.m_iLevelGap = (int)data[i][count++];
			item.m_fSameGrade = (float)data[i][count++];
			item.m_fOneGrade = (float)data[i][count++];
			item.m_fTwoGrade = (float)data[i][count++];
			item.m_fThreeGrade = (float)data[i][count++];
			item.m_fLevelGapStandard = (float)data[i][count++];
			item.m_iLookConstant = (int)data[i][count++];
			item.m_iStatConstant = (int)data[i][count++];
			script.m_pCombiningData[i+1] = item;
		}
	}
//-------------------------------------------------------------------
	static void CreateFilterTable( FilterTableScript script, 
		Reader whiteFilter, Reader blackFilter, Reader nameFilter ) {
		// Each filter row contributes its column 0 as text, and the three lists are independent of
		// each other.
		script.m_pWhiteFilterData = new FilterElement[whiteFilter.m_iTableSize+1];
		for( int i=0; i<whiteFilter.m_iTableSize; i++ ) {
			int count = 0;
			FilterElement element = new FilterElement();
			element.m_strText = (string)whiteFilter[i][count++];
			script.m_pWhiteFilterData[i+1] = element;
		}
		script.m_pBlackFilterData = new FilterElement[blackFilter.m_iTableSize+1];
		for( int i=0; i<blackFilter.m_iTableSize; i++ ) {
			int count = 0;
			FilterElement element = new FilterElement();
			element.m_strText = (string)blackFilter[i][count++];
			script.m_pBlackFilterData[i+1] = element;
		}
		script.m_pNameFilterData = new FilterElement[nameFilter.m_iTableSize+1];
		for( int i=0; i<nameFilter.m_iTableSize; i++ ) {
			int count = 0;
			FilterElement element = new FilterElement();
			element.m_strText = (string)nameFilter[i][count++];
			script.m_pNameFilterData[i+1] = element;
		}
	}
//-------------------------------------------------------------------
	static void CreateClassTable( ClassTableScript script, 
		Reader classType, Reader classString, Reader classWpnType, Reader classIcon) {

		// Class type rows are eleven int columns with no version branches.
		script.m_pClassTypeData = new ClassTypeElement[classType.m_iTableSize+1];
		for( int i=0; i<classType.m_iTableSize; i++ ) {
			int count = 0;
			ClassTypeElement classData = new ClassTypeElement();
			classData.m_iClassNum = (int)classType[i][count++];
			classData.m_iClassName = (int)classType[i][count++];
			classData.m_iWpnType1 = (int)classType[i][count++];
			classData.m_iWpnType2 = (int)classType[i][count++];
			classData.m_iBasicWpn = (int)classType[i][count++];
			classData.m_iBonusHP = (int)classType[i][count++];
			classData.m_iBonusPow = (int)classType[i][count++];
			classData.m_iBonusAcc = (int)classType[i][count++];
			classData.m_iBonusPro = (int)classType[i][count++];
			classData.m_iBonusDod = (int)classType[i][count++];
			classData.m_iIcon = (int)classType[i][count++];
			script.m_pClassTypeData[i+1] = classData;
		}
		// Class strings read two columns, the name and the comment.
		script.m_pClassString = new StringTableElement[classString.m_iTableSize+1];
		for( int i=0; i<classString.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)classString[i][count++];
			stringdata.m_strComment =(string)classString[i][count++];
			script.m_pClassString[i+1] = stringdata;
		}
		// Weapon type rows are eight int columns.
		script.m_pClassWpnTypeData = new ClassWpnTypeElement[classWpnType.m_iTableSize+1];
		for( int i=0; i<classWpnType.m_iTableSize; i++ ) {
			int count = 0;
			ClassWpnTypeElement classwpndata = new ClassWpnTypeElement();
			classwpndata.m_iWpnType = (int)classWpnType[i][count++];
			classwpndata.m_iRateOfFire = (int)classWpnType[i][count++];
			classwpndata.m_iOverheatMax = (int)classWpnType[i][count++];
			classwpndata.m_iOverheatUse = (int)classWpnType[i][count++];
			classwpndata.m_iUnuseCool = (int)classWpnType[i][count++];
			classwpndata.m_iUseCool = (int)classWpnType[i][count++];
			classwpndata.m_iCoolTime = (int)classWpnType[i][count++];
			classwpndata.m_iOverheatEffect = (int)classWpnType[i][count++];
			script.m_pClassWpnTypeData[i+1] = classwpndata;
		}
		script.m_pClassIconData = new IconElement[classIcon.m_iTableSize+1];
		for( int i=0; i<classIcon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)classIcon[i][count++];
			iconnumber.m_iIconNumber=(int)classIcon[i][count++];
			script.m_pClassIconData[i+1] = iconnumber;
		}
	}
//-------------------------------------------------------------------
	static void CreateEnchantTable( EnchantTableScript script, Reader data ) {
		// Enchant rows are fourteen ints, ending with five drop probabilities.
		script.m_pEnchantData = new EnchantElement[data.m_iTableSize+1];
		for( int i=0; i<data.m_iTableSize; i++ ) {
			int count = 0;
			EnchantElement item = new EnchantElement();
			item.m_iEnchantGrade =(int)data[i][count++];
			item.m_iCost =(int)data[i][count++];
			item.m_iClass =(int)data[i][count++];
			item.m_iWpnMatter =(int)data[i][count++];
			item.m_iCostumeMatter =(int)data[i][count++];
			item.m_iProbability =(int)data[i][count++];
			item.m_iOffenceUp =(int)data[i][count++];
			item.m_iDefenceUp =(int)data[i][count++];
			item.m_iFailType =(int)data[i][count++];
			item.m_iNoDropProb =(int)data[i][count++];
			item.m_iOneDropProb =(int)data[i][count++];
			item.m_iTwoDropProb =(int)data[i][count++];
			item.m_iThreeDropProb =(int)data[i][count++];
			item.m_iFourDropProb =(int)data[i][count++];
			script.m_pEnchantData[i+1] = item;
		}
	}
//-------------------------------------------------------------------
	static void CreateClassSkillTable( ClassSkillTableScript script, 
		Reader classCharging, Reader classManager, Reader classSkill, Reader classString,
		Reader classBuff, Reader classIcon, Reader classSound,
		 Reader classCondition ) {

		 // Charging rows are eight int columns.
		 script.m_pClassSkillChargingElement = new ClassSkillChargingElement[classCharging.m_iTableSize+1];
		for( int i=0; i<classCharging.m_iTableSize; i++ ) {
			int count = 0;
			ClassSkillChargingElement chargingdata = new ClassSkillChargingElement();
			chargingdata.m_iMax = (int)classCharging[i][count++];
			chargingdata.m_iStandard = (int)classCharging[i][count++];
			// Integer columns are stored into the tick fields; the values come from int columns.
			chargingdata.m_fTickplus = (int)classCharging[i][count++];
			chargingdata.m_fTickminus = (int)classCharging[i][count++];
			chargingdata.m_iAttackplus = (int)classCharging[i][count++];
			chargingdata.m_iDefensplus = (int)classCharging[i][count++];
			chargingdata.m_iDeadline = (int)classCharging[i][count++];
			chargingdata.m_iDeaddown = (int)classCharging[i][count++];
			script.m_pClassSkillChargingElement[i+1] = chargingdata;
		}
		
		// Manager rows are eight int columns.
		script.m_pSkillManagerData = new ClassSkillManagerElement[classManager.m_iTableSize+1];
		for( int i=0; i<classManager.m_iTableSize; i++ ) {
			int count = 0;
			ClassSkillManagerElement managerdata = new ClassSkillManagerElement();
			managerdata.m_iPriority = (int)classManager[i][count++];
			managerdata.m_iSkillbutton = (int)classManager[i][count++];
			managerdata.m_iSkillNumber = (int)classManager[i][count++];
			managerdata.m_iConditionChar = (int)classManager[i][count++];
			managerdata.m_iConditionSkill = (int)classManager[i][count++];
			managerdata.m_iKeyMintime = (int)classManager[i][count++];
			managerdata.m_iKeyMaxtime = (int)classManager[i][count++];
			managerdata.m_iMotionSkipTime = (int)classManager[i][count++];
			script.m_pSkillManagerData[i+1] = managerdata;
		}

		// The first 44 columns follow the CreateSkillTable layout exactly, and ten class columns
		// follow them. A row is therefore 54 columns, and m_iAnimationTime is index 53.
		script.m_pSkillData = new ClassSkilElement[classSkill.m_iTableSize+1];
		for( int i=0; i<classSkill.m_iTableSize; i++ ) {
			int count = 0;
			ClassSkilElement skilldata = new ClassSkilElement();
			skilldata.m_iSkillNumber = (int)classSkill[i][count++];
			skilldata.m_iSkillType = (int)classSkill[i][count++];
			skilldata.m_iEffectTarget = (int)classSkill[i][count++];
			skilldata.m_iEffectType= (int)classSkill[i][count++];
			skilldata.m_iTargetType= (int)classSkill[i][count++];
			skilldata.m_iValueA_Type= (int)classSkill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iValueA[j]= (int)classSkill[i][count++];
			}
			skilldata.m_iValueB_Type= (int)classSkill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iValueB[j]= (int)classSkill[i][count++];
			}
			skilldata.m_iValueC_Type= (int)classSkill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iValueC[j]= (int)classSkill[i][count++];
			}
			skilldata.m_iEffectRange= (int)classSkill[i][count++];
			skilldata.m_iEffectAngle= (int)classSkill[i][count++];
			skilldata.m_iEffectArea= (int)classSkill[i][count++];
			skilldata.m_iCoolTime= (int)classSkill[i][count++];
			skilldata.m_iTargetNumber= (int)classSkill[i][count++];
			skilldata.m_iBatteryDrainType= (int)classSkill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iBatteryDrainUse[j]= (int)classSkill[i][count++];
			}
			skilldata.m_iInitialTime= (int)classSkill[i][count++];
			skilldata.m_iDeleverTime= (int)classSkill[i][count++];
			skilldata.m_iDelayTime= (int)classSkill[i][count++];
			for( int j=0; j<4; j++ ) {
				skilldata.m_iDurationTime[j]= (int)classSkill[i][count++];
			}
			skilldata.m_iDBType= (int)classSkill[i][count++];
			skilldata.m_iIcon= (int)classSkill[i][count++];
			skilldata.m_iEffect= (int)classSkill[i][count++];
			skilldata.m_iTargetEffect= (int)classSkill[i][count++];
			skilldata.m_iBuffEffect= (int)classSkill[i][count++];
			skilldata.m_iSound= (int)classSkill[i][count++];
			skilldata.m_iCoolType= (int)classSkill[i][count++];

			skilldata.m_iClassType= (int)classSkill[i][count++];
			skilldata.m_iClassNum= (int)classSkill[i][count++];
			skilldata.m_iWpnType= (int)classSkill[i][count++];
			skilldata.m_iDisCharging= (int)classSkill[i][count++];
			skilldata.m_iPlusCharging= (int)classSkill[i][count++];
			skilldata.m_iMoveType= (int)classSkill[i][count++];
			skilldata.m_iMoveSpeed= (int)classSkill[i][count++];
			skilldata.m_iJumpPower= (int)classSkill[i][count++];
			skilldata.m_iSkillLevel= (int)classSkill[i][count++];
			skilldata.m_iAnimationTime= (int)classSkill[i][count++];
			
			script.m_pSkillData[i+1] = skilldata;
		}

		// Class skill strings are six string columns with no version branches.
		script.m_pSkillString = new ClassSkillString[classString.m_iTableSize+1];
		for( int i=0; i<classString.m_iTableSize; i++ ) {
			int count = 0;
			ClassSkillString stringdata = new ClassSkillString();
			stringdata.m_SkillName =(string)classString[i][count++];
			stringdata.m_ClassName =(string)classString[i][count++];
			stringdata.m_WpnName =(string)classString[i][count++];
			stringdata.m_skillAccount1 =(string)classString[i][count++];
			stringdata.m_skillAccount2 =(string)classString[i][count++];
			stringdata.m_animationName =(string)classString[i][count++];
			script.m_pSkillString[i+1] = stringdata;							
		}

		// Class buff rows are three ints, with no cash icon column at any version.
		script.m_pSkillBuffElement = new ClassSkillBuffElement[classBuff.m_iTableSize+1];
		for( int i=0; i<classBuff.m_iTableSize; i++ ) {
			int count = 0;
			ClassSkillBuffElement skillbuff = new ClassSkillBuffElement();
			skillbuff.m_iBuffNumber = (int)classBuff[i][count++];
			skillbuff.m_iBuffEffect = (int)classBuff[i][count++];
			skillbuff.m_iBuffEffectInstant = (int)classBuff[i][count++];
			script.m_pSkillBuffElement[i+1] = skillbuff;
		}

		script.m_pSkillIconData = new IconElement[classIcon.m_iTableSize+1];
		for( int i=0; i<classIcon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)classIcon[i][count++];
			iconnumber.m_iIconNumber=(int)classIcon[i][count++];
			script.m_pSkillIconData[i+1] = iconnumber;
		}
		
		script.m_pSkillSound = new SoundElement[classSound.m_iTableSize+1];
		for( int i=0; i<classSound.m_iTableSize; i++ ) {
			int count = 0;
			SoundElement sounddata = new SoundElement();
			sounddata.m_pstrSoundString1=(string)classSound[i][count++];
			sounddata.m_pstrSoundString2=(string)classSound[i][count++];
			sounddata.m_pstrSoundString3=(string)classSound[i][count++];
			script.m_pSkillSound[i+1] = sounddata;
		}
		// Condition rows are four ints: index, then the battle, move and jump conditions.
		script.m_pClassSkillCondition = new ClassSkillConditionElement[classCondition.m_iTableSize+1];
		for( int i=0; i<classCondition.m_iTableSize; i++ ) {
			int count = 0;
			ClassSkillConditionElement skillCondition = new ClassSkillConditionElement();
			skillCondition.m_iIndex =(int)classCondition[i][count++];
			skillCondition.m_iBattleCondition =(int)classCondition[i][count++];
			skillCondition.m_iMoveCondition =(int)classCondition[i][count++];				
			skillCondition.m_iJumpCondition =(int)classCondition[i][count++];				
			script.m_pClassSkillCondition[i+1] = skillCondition;							
		}
		


	}
//-------------------------------------------------------------------
	static void CreateSkillBookTable( SkillBookTableScript script, Reader itemtable, Reader classString, Reader classIcon ) {
		// Skill book rows are fifteen int columns with no version branches.
		script.m_pSkillBookElement = new SkilBookItemElement[itemtable.m_iTableSize+1];
		for( int i=0; i<itemtable.m_iTableSize; i++ ) {
			int count = 0;
			SkilBookItemElement item = new SkilBookItemElement();
			item.m_iItemNumber = (int)itemtable[i][count++];
			item.m_iItemName = (int)itemtable[i][count++];
			item.m_iComment = (int)itemtable[i][count++];
			item.m_iTradeAble = (int)itemtable[i][count++];
			item.m_iItemPrice = (int)itemtable[i][count++];
			item.m_iItemSellPrice = (int)itemtable[i][count++];
			item.m_iSellAble = (int)itemtable[i][count++];
			item.m_iStackNumber = (int)itemtable[i][count++];
			item.m_iClassNumber = (int)itemtable[i][count++];
			item.m_iMinLevel = (int)itemtable[i][count++];
			item.m_iSkillPrev = (int)itemtable[i][count++];
			item.m_iSkillLearn = (int)itemtable[i][count++];
			item.m_iIcon = (int)itemtable[i][count++];
			item.m_iCash = (int)itemtable[i][count++];
			item.m_iPrecedeSkill = (int)itemtable[i][count++];
			script.m_pSkillBookElement[i+1] = item;
		}
		script.m_pSkillBookString = new StringTableElement[classString.m_iTableSize+1];
		for( int i=0; i<classString.m_iTableSize; i++ ) {
			int count = 0;
			StringTableElement stringdata = new StringTableElement();
			stringdata.m_strName=(string)classString[i][count++];
			stringdata.m_strComment =(string)classString[i][count++];
			stringdata.m_strComment1 =(string)classString[i][count++];
			script.m_pSkillBookString[i+1] = stringdata;
		}
		script.m_pSkillBookIconData = new IconElement[classIcon.m_iTableSize+1];
		for( int i=0; i<classIcon.m_iTableSize; i++ ) {
			int count = 0;
			IconElement iconnumber = new IconElement();
			iconnumber.m_iIconType=(int)classIcon[i][count++];
			iconnumber.m_iIconNumber=(int)classIcon[i][count++];
			script.m_pSkillBookIconData[i+1] = iconnumber;
		}
	}
#endregion


#region Definitions
	/// <summary>
	/// Holds one row's decoded values as boxed int, float or string, in column order.
	/// </summary>
	public class TempData {
		/// <summary>
		/// Each entry is a boxed int, float or string, as decoded by LoadTableData. Fields with
		/// unknown type bytes have no entry, so GetCount can be below m_iFieldSize.
		/// </summary>
		public System.Collections.ArrayList DataField = new System.Collections.ArrayList();

		/// <summary>
		/// The same append-instead-of-extend rule applies to the fields of a row. Reads throw if
		/// the index is out of range.
		/// </summary>
		public object this[int index] {
			// Reading past the end throws ArgumentOutOfRangeException, which is what a Create
			// method hits when it reads more columns than a row holds.
			get { return DataField[index]; }
			set {
				if (DataField.Count <= index)
					DataField.Add(value);
				else
					DataField[index] = value;
			}
		}

		/// <summary>
		/// Returns the number of decoded values in the row, not the header's field count.
		/// </summary>
		public int GetCount() {
			return DataField.Count;
		}
	}

	/// <summary>
	/// Holds one decoded table: its version, field types, row count and rows. Callers index rows
	/// from 0, but the typed tables built from them start at 1.
	/// </summary>
	public class Reader
	{
		/// <summary>
		/// The number of type bytes per row, taken from the header.
		/// </summary>
		public int m_iFieldSize;
		/// <summary>
		/// The row count from the header. Every Create loop uses it as its bound rather than
		/// m_TableData.Count.
		/// </summary>
		public int m_iTableSize;
		public byte[] m_FieldTypeArray;
		public string[] m_FieldNameArray;

		/// <summary>
		/// Create methods branch on this value to decide which optional columns a row carries.
		/// </summary>
		public int m_iTableVersion;

		/// <summary>
		/// Rows in file order, each stored as a TempData; index 0 is the first row read.
		/// </summary>
		public ArrayList m_TableData = new ArrayList();	//모든 데이타


		/// <summary>
		/// The indexer returns a row as a TempData. Setting at or past Count appends instead of
		/// placing at that index, so writing to index 10 on a 3-row table stores the row at index
		/// 3.
		/// </summary>
		public TempData this[int index] {
			// The stored object is cast to TempData, so only TempData rows can be read back
			// through this indexer.
			get { return (TempData)m_TableData[index]; }
			set {
				if (m_TableData.Count <= index)
					m_TableData.Add(value);
				else
					m_TableData[index] = value;
			}
		}

		
		//-----------------------------------------------------
		// Load Data
		//-----------------------------------------------------
		public virtual void LoadTableData(BinaryReader data) {
			// Decodes one row, one value per field, in field-type order, and appends it to
			// m_TableData. A field whose type byte is not one of the four known values adds
			// nothing and reads nothing, so later columns of that row shift left by one index.
			TempData tempdata = new TempData();

			// One value is decoded per type byte, so a row's size in bytes depends on its types
			// and on its string lengths.
			for (int i=0; i < m_iFieldSize; i++)
			{
				switch (m_FieldTypeArray[i])
				{
				case FieldType.INT : 
					{
						// ReadInt32 and ReadSingle each consume four little-endian bytes.
						int value = data.ReadInt32();
						tempdata.DataField.Add(value);
						break;
					}
				case FieldType.FLOAT : 
					{
						float value = data.ReadSingle();
						tempdata.DataField.Add(value);					
						break;
					}
				case FieldType.STRING : 
					{
						// String fields are length-prefixed. For STRING the length is in bytes,
						// decoded with the platform default encoding, so the text depends on the
						// machine that loads it.
						int length = data.ReadInt32();
						// A zero length is stored as the literal text "null", not as a null
						// reference. Callers that test for absence must compare against that text.
						if (length == 0)
						{
							tempdata.DataField.Add("null");
						}
						else
						{
							byte[] values = new byte[length];
							// If the stream ends early, ReadBytes returns fewer bytes than asked
							// for, and the shorter text is kept.
							values = data.ReadBytes(length);
							Encoding ec = Encoding.Default;
							string s =ec.GetString(values);
							tempdata.DataField.Add(s);
						}
						break;
					}
				case FieldType.WSTRING : 
					{
						int length = data.ReadInt32();
						if(length == 0)
						{
							tempdata.DataField.Add("null");
						}
						else
						{
							// For WSTRING the length counts UTF-16 code units, so the byte count
							// is twice the length. For example, length 5 reads 10 bytes.
							byte[] values = new byte[length*2];
							values = data.ReadBytes(length*2);
							// Encoding.Unicode decodes UTF-16 little-endian.
							Encoding ec = Encoding.Unicode;
							string s=ec.GetString(values);
							tempdata.DataField.Add(s);
						}
						break;
					}
				}
			}

			// The row is appended even when no field was decoded, so the row count always matches
			// the header.
			m_TableData.Add(tempdata);
		}

		//-----------------------------------------------------
		// Loadfile
		//-----------------------------------------------------
		public bool LoadFile(XDB xdb, string tableName)
		{
			// The named table is read from the packed database as an in-memory stream and then
			// parsed the same way as a file.
			MemoryStream iFileHandle = xdb.ToMemoryStream(tableName);
			// The stream is handed to LoadFromReader, which closes it after a full parse.
			BinaryReader br = new BinaryReader(iFileHandle);

			// The result is false only when the header size is 2 or less; a truncated stream
			// throws instead.
			return LoadFromReader( ref br );
		}

		//-----------------------------------------------------
		// Loadfile
		//-----------------------------------------------------
		public bool LoadFile(XDT xdt, string filename)
		{
			// The constructor throws rather than returning null when the file is missing or cannot
			// be opened, so the null check after it never returns false in practice.
			FileStream iFileHandle = new FileStream(filename, FileMode.Open, FileAccess.Read);
			if(iFileHandle == null) return false;
			BinaryReader br = new BinaryReader(iFileHandle);

			return LoadFromReader( ref br );
		}

		/// <summary>
		/// Parses one table: a 32-byte block that is skipped, header size, version, six header ints
		/// that are read and not used, then field count, one type byte per field, row count and
		/// rows. Every read advances the stream, so the order of these steps must match the file
		/// layout exactly.
		/// </summary>
		public bool LoadFromReader( ref BinaryReader data ) {

			// Clearing first means a Reader reused for a second load never mixes rows from two
			// tables.
			m_TableData.Clear();

			//-----------------------------------------------------
			// header 
			//-----------------------------------------------------
			data.ReadBytes(32);
			// Read right after the 32 skipped bytes. The header size is used only in the check
			// below.
			int headerSize = data.ReadInt32();	// header size
			m_iTableVersion = data.ReadInt32(); //version

			// After these six ints, the stream sits at offset 64 (32 + 4 + 4 + 6 × 4), where the
			// field count starts.
			int[] values = new int[6];
			for (int i=0; i < 6; i++)
				values[i] = data.ReadInt32();

			// The check runs only after the full fixed header has been consumed, so a rejected
			// table has already advanced the stream by 64 bytes. m_iFieldSize, m_iTableSize and
			// m_FieldNameArray keep whatever they held before, while m_TableData has already been
			// cleared.
			if(headerSize <= 2) return false;

			//-----------------------------------------------------
			// field
			//-----------------------------------------------------
			m_iFieldSize = data.ReadInt32();

			// One byte per field. Traced for types 1, 3, 2: each row then holds a 4-byte int, a
			// 4-byte length followed by that many bytes, and a 4-byte float.
			m_FieldTypeArray = new byte[m_iFieldSize];
			m_FieldTypeArray = data.ReadBytes(m_iFieldSize);


			//-----------------------------------------------------
			// data
			//-----------------------------------------------------
			m_iTableSize = data.ReadInt32();
			// Rows are decoded in order because each row's byte length depends on its own string
			// lengths; there is no row index to seek by.
			for (int index=0; index < m_iTableSize; index++)
				LoadTableData(data);

			//-----------------------------------------------------
			// set field
			//-----------------------------------------------------
			m_FieldNameArray = new string[m_iFieldSize];
			// Readable type names are filled after the rows are read; they are not used in
			// decoding. Unknown type bytes leave a null entry.
			for (int i=0; i < m_iFieldSize; i++)
			{
				// The type names mirror the four cases of LoadTableData. The (byte) casts on the
				// const bytes change nothing.
				switch (m_FieldTypeArray[i])
				{
				case (byte)FieldType.INT : 
					m_FieldNameArray[i] = "int";
					break;
				case (byte)FieldType.FLOAT : 
					m_FieldNameArray[i] = "float";
					break;
				case (byte)FieldType.STRING :
					m_FieldNameArray[i] = "string";
					break;
				case (byte)FieldType.WSTRING :
					m_FieldNameArray[i] = "wstring";
					break;
				}
			}

			// Closing the BinaryReader also closes the underlying stream, so the source cannot be
			// read again through this Reader.
			data.Close();

			// A stream that ends partway through a table never reaches this line, because
			// ReadInt32 throws EndOfStreamException rather than the method returning false.
			return true;
		}
	}
#endregion
	/// <summary>
	/// Selects whether tables come from the packed database (XDB) or from separate table files
	/// (XDT).
	/// </summary>
	public enum Source
	{
		/// <summary>
		/// GetTableScript compares AssetDataSrc against these two members only.
		/// </summary>
		XDB = 0,
		XDT = 1,
	}
	private enum ValueDefines : int
	{	
		INT = 1,						 
		FLOAT = 2,					
		STRING = 3,					
		WSTRING = 4,					
	}
	/// <summary>
	/// The field type byte values stored in table headers. LoadTableData switches on these
	/// constants.
	/// </summary>
	public struct FieldType {
		/// <summary>
		/// Type bytes run from 1 to 4. Any other value is skipped by both switches in Reader.
		/// </summary>
		public const byte INT =1;		 
		public const byte FLOAT=2;		
		public const byte STRING=3;	
		public const byte WSTRING=4;	
		private byte m_value;
	}




	/// <summary>
	/// Raw table names. The same array serves both as table names and as file names.
	/// </summary>
	private string[] SourceName = new string[]
	{
		"ChatTable1st","ChatTable2nd","ChatTable3rd","AITable","AvatarGrowTable","AvatarTable","BarkerTable","ChatString",
		"ChatTable","ChestChangeTable","ChestIconTable","ClassIcon","ClassSkill_BuffEffect","ClassSkill_Charging",
		"ClassSkill_Icon","ClassSkill_Manager","ClassSkill_Skill","ClassSkill_Sound","ClassSkill_String","ClassString",
		"ClassType","ClassTable","ClassWpnType","CombatAggroTable","CombatConstantsTable","CombiningTable","Condition_Character",
		"CutSceneText","Description","DescriptionString","DescriptionTable","EmoteLink","EmoteTable","EmoteTexture","EnchantStuffItem",
		"EnchantTable","FilterTable","FirstNameTable","FirstUseString","FirstUseTable","FreeZoneTable","GroupConstantsTable","GuideStringTable",
		"GuideTable","HelpString","HelpTable","InstanceTable","ItemBackIcon","ItemBackMesh","ItemBackSound","ItemBackString","ItemBackTable",
		"ItemChestString","ItemChestTable","ItemCreationTable","ItemDropTable","ItemFaceIcon","ItemFaceMesh","ItemFaceSound","ItemFaceString",
		"ItemFaceTable","ItemGeneralIcon","ItemGeneralString","ItemGeneralTable","ItemGlassIcon","ItemGlassMesh","ItemGlassSound",
		"ItemGlassString","ItemGlassTable","ItemHatIcon","ItemHatMesh","ItemHatSound","ItemHatString","ItemHatTable","ItemHeadIcon","ItemHeadMesh",
		"ItemHeadSound","ItemHeadString","ItemHeadTable","ItemPantsIcon","ItemPantsMesh","ItemPantsSound","ItemPantsString","ItemPantsTable",
		"ItemQuestIcon","ItemQuestString","ItemQuestTable","ItemShirtIcon","ItemShirtMesh","ItemShirtSound","ItemShirtString",
		"ItemShirtTable","ItemShoesIcon","ItemShoesMesh","ItemShoesSound","ItemShoesString","ItemShoesTable","ItemSkillBookIcon",
		"ItemSkillBookString","ItemSkillBookTable","ItemVehicleIcon","ItemVehicleMesh","ItemVehicleSound","ItemVehicleString","ItemVehicleTable",
		"ItemWpnIcon","ItemWpnMesh","ItemWpnSound","ItemWpnString","ItemWpnTable","Journal_ID","LastNameTable","LVDiffRevise","M","MiddleNameTable",
		"MissionField","MissionStringTable","Mob","NamefilterTable","NameString","Nano","NanoIcon","NanoMesh","NanoString","NanoTable","NanoTuneIcon",
		"NanoTuneString","NanoTuneTable","NpcGroup","NpcIcon","NpcMesh","NpcString","NpcTable","Reward","RulesString","RulesTable",
		"ServiceString","ShinyMesh","ShinyString","ShinyTable","SkillBuffEffect","SkillConstantsTable","SkillIcon","SkillString","SkillTable",
		"StatusTable","SystemMessage","TransIcon","TransportationMesh","TransportationTable","TransportationWarpString","TransportationWyvernString",
		"UnfilterTable","VendorTable","WarpLocationTable","WarpTable","WyvernLocationTable","XComTable"	
	};
	/// <summary>
	/// Table and FileName return the same array object, so a change made through one is seen
	/// through the other. Every key that LoadData looks up appears in this list, while some listed
	/// names, such as AITable and ItemDropTable, are not read by LoadData.
	/// </summary>
	public string[] Table
	{
		get { return SourceName; }
	}
	public string[] FileName
	{
		get { return SourceName; }
	}



}
