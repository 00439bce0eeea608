using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;


using System.IO.Compression;


partial class cnRaceRankMode : MonoBehaviour
{
    public GameObject mInventoryManager;
    InventoryManagerScript mInventoryManagerScript;
    
    Texture BackPannel = null;
    public Camera cNPC; // NPC camera

    public Rect rectRankMode;       // RankMode Rect

    public Rect rectBeginLeftBox;       // 왼쪽 미니창의 시작점
    public Rect rectBeginRightBox;       // 오른쪽 랭킹표시창의 시작점
    public Rect rectBeginLocation;      // 오른쪽 랭킹창의 지역버튼 시작

    public Rect rectBeginTabButton;     // Tap 버튼의 시작부분
    public Rect rectBeginRankBox;      // 랭킹 표시 미니창의 시작부분


    public Rect rectClose;      // Close버튼의 Rect

    // 왼쪽 박스관련
    public Rect rectTitleBox;           // 왼쪽타이틀 박스의 Rect
    public Rect rectRankStr;            // "RANK"라는 문구 Rect

    public Rect rectNpcName;      // NPC 이름 Rect
    public Rect rectNpcIcon;            // NPC 사진 Rect

    public Rect rectLocationBox;        // Location이라 적힌 Box Rect
    public Rect rectLocationStr;        // Location 문자열 부분 Rect

    public Rect rectPrevBut;            // Prev 버튼 Rect
    public Rect rectNextBut;            // Next 버튼 Rect

    public Rect rectPage;                        // 페이지 표시 Rect
    public Rect rectFirstLoc;                   // 지역명 Location의 첫번째 버튼 Rect
 
    public Rect rectLeftBack;           // 왼쪽 배경에 깔 박스 Rect

    public string strNpcname;           // 지역명 문자열
    public string strLocation;          // 지역 문자열
    public string strPage;              // 페이지 문자열


    // 지역Tap
    public Rect rectLocationBar;        // 지역명으로 된 Box Rect
    public Rect rectLocationIcon;       // 지역 Icon Rect
    public Rect rectLocationName;       // 지역명 Rect
    public Rect rectArea;               // 지명 Rect

    // 오른쪽 부분
    public Rect rectRightBox;     // 우측 큰 박스 Rect
    public Rect rectRightLocation;      // 지역이라고 적힌 부분 Rect
    public Rect rectRightLocationName;  // 지역명 Rect
    public Rect rectLocationFuture;     // 지역 Future 문구 Rect

    public Rect rectMybest;             // "My best score~" 라는 글자 Rect
    public Rect rectRank;               // "랭킹"이라는 글자 Rect
    public Rect rectPlayer;             // "플레이어명" 이라는 글자 Rect
    public Rect rectScore;              // "누적 점수"라는 글자 Rect

    public Rect rectMyRank;             // 자신의 기록 랭킹 글자 Rect
    public Rect rectMyPlayer;           // 자신의 기록 플레이어명 Rect
    public Rect rectMyScore;            // 자신의 기록 누적점수 Rect

    public Vector2 vecTobpStrPos;       // Mybest 밑줄 없는 부분 Rect

    public Rect rectTop;                // "전체~" 이라는 문구

    public enum NumDef
    {
        EP_Number_Max = 100,
        Future_EP_Num   = 5,
    }

    public System.String strAreaName;

    public Rect rectTabBox;

    public Rect rectTodayTab;
    public Rect rectWeekTab;
    public Rect rectMonthTab;
    public Rect rectAllTab;
    public Rect rectTodayBut;
    public Rect rectWeekBut;
    public Rect rectMonthBut;
    public Rect rectAllBut;

    enum eTab // TabButton 윗바 모양
    {
        eTab_Today = 0,
        eTab_Week,
        eTab_Month,
        eTab_All,
        eTab_Max
    }

    public Rect rectTabBar; // Tab윗부분 바

    public Rect rectRankBack;
    public Rect rectTopRank;            // 전체 10위까지의 랭킹 Rect
    public Rect rectTopPlayer;          // 전체 10위까지의 플레이어명 Rect
    public Rect rectTopScore;           // 전체 10위까지의 누적점수 Rect

    public Vector2 vecBoxSize;        // Tap버튼 Box의 가로 세로사이즈


    public struct _RankStruct   // 서버에서 점수 가져올 때 쓰일 구조
    {
        public Int32 iPCUID;
        public Int32 Rank;
        public System.String szPlayer;
        public Int32 score;
    };

    public struct _EPInfo        // Be가 속한 EP정보 구조체 
    {
        public System.Int32 EP_ID;
        public System.String szEPName;
        public System.String szAreaName;   //지명
        public UnityEngine.Texture EP_BigImage; // For display
        public UnityEngine.Texture EP_SmallImage; // For display
    };

    public GUISkin mSkin; // manager가 가지고있는 스킨 사용위함
    GUIStyle titleback;
    GUIStyle leftLabel;
    GUIStyle leftBigLabel;
    GUIStyle centerLabel;
    GUIStyle centerSmallLabel;
    GUIStyle leftSmallLabel;
    GUIStyle locationBack;
    GUIStyle prevBut;
    GUIStyle nextBut;
    GUIStyle centerBut;

    GUIStyle locationBar; // Tab버튼 시작
    GUIStyle locationSelBar; // Tab버튼 선택부분
    GUIStyle tabBar;
    GUIStyle rightBack;

    GUIStyle today;
    GUIStyle todayTab;
    GUIStyle todayTabOver;
    GUIStyle week;
    GUIStyle weekTab;
    GUIStyle weekTabOver; // Tab버튼 끝

    GUIStyle myrankback;
    public int iEpSize = 0;
    Status ms;
    // Manager로부터 받아올 정보
    public Int32 dist;

    WWW www;    // 서버 요청


    public Texture PointTex = null;     // Be가 지금 선택하고 있는 지역을 알려줄 포인트 텍스쳐
    public Texture npcTex = null;       // NPC사진 Texture
    public Texture BlackTex = null;     // 검정색 박스 텍스쳐
    public Texture TabTex = null;       // Tab박스 눌렸을 때 뜨는 텍스쳐
    public Rect TabBox;                 // Tab누를때 생길 박스Rect
    public Rect LocRectBlack;           // 지역리스트 뒤 검정 박스Rect

    public int iCurPage = 0;            // 현재 페이지 값
    private int iCurEp = 0;             // 현재 선택된 지역의 인덱스 값
    int iCurTab = 0;                    // 현재 선택된 Tab의 값
    int iCurRank = 0;               // 현재 선택된 Rank_Struct의 값

    float fWindowScroll;             // Scroll_Window의 스크롤 값

    public Quaternion tSa; // Be의 쿼터니언 값


    // 서버와의 통신위한 변수들
    public System.String          data;        // the received data from server
    public bool            bWwwLoadEnd;    // WWW Loading End
    public Int32 ret;
    WWWForm postdata;


    // 해외판인 경우 바뀌는 변수
    public System.String tft;
    System.String  url = "http://ranking.example/tools/scripts/client_get.php"; // 점수 얻어올 url
    

    ////////////////////////////////////////
    //// Function Part (Member Function)
    ////////////////////////////////////////

    public System.String strRank = "RANKINGS"; // 제목줄에 표시될 RANK

    float fTimer;       // 시간 타이머

    Rect ownposition;               // NPC의 위치

    Rect l_arrow_box;
    Rect r_arrow_box;

    public Texture l_arrow_tex;
    public Texture r_arrow_tex;
    public Texture l_arrow_tex2;
    public Texture r_arrow_tex2;
    public Texture rankclicked;         // 선택된 지역 버튼 텍스쳐
    Texture l_tmp_tex;
    Texture r_tmp_tex;

    
    public _RankStruct[] myScores = new _RankStruct[(int)eTab.eTab_Max];       //자신의 랭킹 점수구조체
    /// <summary>
    /// Both arrays are indexed by eTab: four periods, each with up to ten rows. The parser and the
    /// drawing code both assume these sizes.
    /// </summary>
    public _RankStruct[,] topScores = new _RankStruct[(int)eTab.eTab_Max, 10];  // 상위 10명의 랭킹 점수구조체
    Rect MyRankRect;
    Rect TopRankRect;
    Rect MyRankRectBlack;
    Rect TopRankRectBlack;
    public Texture SkyTex = null;
    Rect MyRankRectSky;
    Rect TopRankRectSky;
    Rect WarnWords;

    public System.String strBest = "MY BEST SCORE TODAY:";  // 오른쪽 랭킹창 제목부분
    public System.String strTop = " TODAY'S TOP 10:";       // 오른쪽 랭킹창 제목부분

    
    Rect HelpButRect = new Rect();                  //Help버튼의 Rect

    Rect HighliteRect = new Rect();                 // 랭킹창 하이라이트

    // EP리스트 관련
    private _EPInfo[] EpInfo  = new _EPInfo[(int)NumDef.EP_Number_Max];                     // be가 돌아다니는 지역정보,텍스쳐 구조체

    Rect RectEPBigImg = new Rect();                  // EPImage 크게 넣어줄 Rect

    float fScrollFos = 1.0f;

    public int ihighlite;
    public bool bHigh = true;

    public static System.String OwnName = "RaceRankMode";

    public enum FuncType
    {
        InitMode = 0,
        ReceivePacket = 1,

        Max
    };

    public delegate void ManagerFunc(cnEvent myevent);

    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    void Awake()
    {
        transform.name = OwnName;

        arrayCallFunc[(int)FuncType.InitMode] = InitMode;

        arrayCallFunc[(int)FuncType.ReceivePacket] = ReceivePacket;
    }


    public void ReceiveEvent(cnEvent myevent)
    {

        // ElementFuncNumber indexes arrayCallFunc, so it must be a FuncType value below Max. The
        // table is filled in Awake, which must run before any event arrives.
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    public void ReceivePacket(cnEvent myevent)
    {
        csSocketData sPacket = (csSocketData)myevent[0];

        if (sPacket == null) return;

        uint type = sPacket.GetPacketType();
    }

 
    ///////////////////////////////////////
    //
    //  GetAreaName
    //
    ///////////////////////////////////////
    System.String GetAreaName(Int32 x,Int32 y)
    {
        Vector2 vecPos = new Vector2();
        vecPos.x = x;
        vecPos.y = y;
        // FieldMap 가져오기.
        cnEvent fieldMapEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetWarpJalvelorName);
        fieldMapEvent[0] = vecPos;
        cnEvent.SendEvent(fieldMapEvent);

        System.String retStr = (System.String)fieldMapEvent[1];

        return retStr;
    }


    //////////////////////////////
    // Exit()
    // 나가기 버튼 누를 시작 
    //////////////////////////////
    void Exit()
    {

        // 매니저에 창이닫혔음을 알림
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);

        cnEvent.SendEvent(myevent);

        FreeAssets();
    }

    // Centres the rank window on the screen, as the panels' ScrollWindow places theirs.
    void ScrollWindow()
    {
        rectRankMode.x = Mathf.Max(0, (Screen.width - rectRankMode.width) / 2);
        rectRankMode.y = Mathf.Max(0, (Screen.height - rectRankMode.height) / 2);
    }

    ////////////////////////////////
    // OnGUI()
    // Rank_Mode의 GUI들을
    // 그려주는 함수
    // Update랑 비슷한 역할
    ////////////////////////////////

    void OnGUI()
    {


        // All controls are disabled while a system popup is up or a ranking request is loading.
        // Drawing still happens, so the window stays visible.
        if(cnSystemMessageManager.IsSysPopUp() || bWwwLoadEnd)
            GUI.enabled = false;
        else
            GUI.enabled = true;

        // 배경
        Rect pos = new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440);
        GUI.DrawTexture(pos, BackPannel, ScaleMode.ScaleToFit);

        ScrollWindow();       // Scroll Window 내부함수 호출

        RankLeft();         // 왼쪽 랭킹화면 부분
        RankRight();        // 오른쪽 랭킹화면 부분


        if(GUI.Button(rectClose,"",mInventoryManagerScript.FFGuiSkin.GetStyle("closebut")))    //RankMode를 닫을 Close버튼
        {
            SoundUtil.ButtonSound();
            Exit();
        }
    }


    #region 초기화
    ////////////////////////////////
    // InitMode()
    // GUImanager로부터온 메세지로
    // 초기화 작업실행
    ////////////////////////////////
    void InitMode(cnEvent myevent)
    {
        mInventoryManager = GlobalManager.GetManager(11);
        mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
        
        // A non-empty rank URL from the login mode replaces the default endpoint.
        if (CnLoginMode.rankUrl.Length > 0)
        {
            url = CnLoginMode.rankUrl;
        }

        if (BackPannel == null)
        {
            BackPannel = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
        }
        {   // 실행중인 지역들의 바이너리 정보 구하기
            cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            myevent1[0] = (int)TableContainer.TableObject.InstanceTable;
            cnEvent.SendEvent(myevent1);
            InstanceTableScript instance_table = (InstanceTableScript)myevent1[0];
            iEpSize = 0;
            iCurPage = 0;
            
            IComparer myComparer = new OrderInst();  //EP_ID는 순서가 있으면 비교자 만듦
            IComparer mySort = new OrderInst2();  //Sort index는 순서가 있으면 비교자 만듦

            // The second sort decides the final order, so EpInfo ends up ordered by m_iIsEP. The
            // sort-index pass only matters among elements with equal m_iIsEP, and
            // System.Array.Sort does not promise to keep that earlier order for ties.
            System.Array.Sort(instance_table.m_pInstanceData, mySort);  // 정렬비교자로 데이터 정렬
            //이 부분에서 m_pInstanceData안에 있는 인스턴스 정보를 OrderInst2기준에 따라 순서대로 정렬시킴

            System.Array.Sort(instance_table.m_pInstanceData, myComparer);  // 정렬비교자로 데이터 정렬
            //이 부분에서 m_pInstanceData안에 있는 인스턴스 정보를 OrderInst기준에 따라 순서대로 정렬시킴
            foreach (InstanceElement ie in instance_table.m_pInstanceData)
            {
                if (ie.m_iIsEP > 0)
                {   // EP인 경우만 
                    NameStringElement InstanceNameElement = instance_table.m_pWarpNameData[ie.m_iInstanceNameID];
                    if (InstanceNameElement.m_pstrNameString.Length > 0)
                    {   //이름이 있는 지역만 받아옴
                        EpInfo[iEpSize].szEPName = InstanceNameElement.m_pstrNameString;
                        EpInfo[iEpSize].szAreaName = GetAreaName(ie.m_iZoneX,ie.m_iZoneY);
                        EpInfo[iEpSize].EP_ID = ie.m_iIsEP;
                        // EP_ID is formatted with two digits, so EP 7 loads "EP_Big_07.png".
                        EpInfo[iEpSize].EP_BigImage = AssetLoader.Load("UIAssets/UI_EP/EP_Big_" + EpInfo[iEpSize].EP_ID.ToString("00") + ".png", typeof(Texture)) as Texture;
                        EpInfo[iEpSize].EP_SmallImage = AssetLoader.Load("UIAssets/UI_EP/EP_Small_" + EpInfo[iEpSize].EP_ID.ToString("00") + ".png", typeof(Texture)) as Texture;
                        iEpSize++;
                    }
                }
            }

        }

        // 초기화
        // 상대적으로중요하지않은것
        iCurRank = 0;
        iCurTab = 0;
        iCurEp = 0;


        { // OwnAvatar를 받아온뒤 현재 위치한 EP sorting

            // 지역 구해옴
            cnEvent myevent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
            cnEvent.SendEvent(myevent2);
            // Be의 status 구해옴 
            ms = (Status)((Transform)myevent2[0]).GetComponent(typeof(Status));
            cnOwnAvatarStatus Be_status = (cnOwnAvatarStatus)((Transform)myevent2[0]).GetComponent(typeof(cnOwnAvatarStatus));

            bool bOut = true;
            // Locations are scanned five per page. When the avatar's current EP is found, the page
            // and 1-based slot are selected. The scan ends once i * 5 + j reaches iEpSize.
            for(int i = 0;bOut;i++)
            {
                for(int j = 0;j < 5 && bOut != false;j++)
                {
                    if(i * 5 + j >= iEpSize)
                    {
                        bOut = false;
                    }
                    if( Be_status.iEp_ID == EpInfo[i * 5 + j].EP_ID)
                    {
                        iCurPage = i; 
                        // iCurEp is 1-based within the page, and 0 means nothing is selected. The
                        // flat index is iCurPage * 5 + iCurEp - 1, so page 2, slot 3 gives index
                        // 12.
                        iCurEp = j+1;
                        
                        bOut = false;
                        break;
                    }
                }

            }
            
        }

        // An iPCUID of 0 means "no entry". Both the own-score check and the top-ten loop depend on
        // this marker.
        for(int i = 0;i < (int)eTab.eTab_Max;i++)
        {
            for(int j = 0;j < 10;j++)
            {
                topScores[i,j].iPCUID = 0;  // 초기 값
            }
            myScores[i].iPCUID = 0;   // 초기 값
        }

        { // NPC초기화

            NpcIconMode npcMode = (NpcIconMode)(GameObject.FindObjectOfType(typeof(NpcIconMode)));
            strNpcname = npcMode.strName;         // npc이름 받아옴
            

            // The NPC portrait camera is aimed at the target of the NpcIconMode object found in
            // the scene.
            cNPC.SendMessage("SetAvatar", npcMode.pTarget);
        }

        // Today Tap을 처음 실행하는 것으로 초기화
        iCurTab = (int)eTab.eTab_Today;
        // The labels must match the Today tab chosen just above. The tab buttons set the other
        // pairs.
        strBest = TextManager.GetStr("MY BEST SCORE TODAY") + ":";
        strTop = " " + TextManager.GetStr("TODAY'S TOP 10") + ":";

        bHigh = true;

        // 서버와의 통신

        if (iCurEp > 0)
        {
        postdata = new WWWForm();
        postdata.AddField("PCUID", (int)ms.iUniqueID);
        // The EP_ID and names sent here come from the slot chosen by the search above.
        postdata.AddField("EP_ID", EpInfo[iCurPage * 5 + iCurEp - 1].EP_ID);

        strLocation = EpInfo[iCurPage * 5 + iCurEp - 1].szEPName;
        strAreaName = EpInfo[iCurPage * 5 + iCurEp - 1].szAreaName;

        StartCoroutine(LoadWww(url, postdata));
        }
        else
        {
            strLocation = "";
            strAreaName = "";
        }

        // 여기 까지 자신이 있는 지역을 명시해주고 있었으면 그 페이지 까지 넘어가도록
        // 업데이트함
    }   


    // 감마 정리.
    public void FreeAssets()       
    {
        if (BackPannel != null)
        {
            BackPannel = null;
        }

        // Clearing the reference first lets the collection release the background texture.
        JalvelorLoader.GabageCollect();
    }

    #endregion
    public class OrderInst : IComparer   //비교자-EP_ID는 순서가 있으면 비교자 만듦
    {
        int IComparer.Compare(object item1, object item2)
        {
            // (1 보다 크면, 0 같으면,-1 이하면)
            if (((InstanceElement)item1).m_iIsEP > ((InstanceElement)item2).m_iIsEP)
                return 1;
            else if (((InstanceElement)item1).m_iIsEP < ((InstanceElement)item2).m_iIsEP)
                return -1;
            else
                return 0;
        }
    }
    public class OrderInst2 : IComparer   //비교자-Sort index는 순서가 있으면 비교자 만듦
    {
        int IComparer.Compare(object item1, object item2)
        {
            // (1 보다 크면, 0 같으면,-1 이하면)
            if (((InstanceElement)item1).m_SortIndex > ((InstanceElement)item2).m_SortIndex)
                return 1;
            else if (((InstanceElement)item1).m_SortIndex < ((InstanceElement)item2).m_SortIndex)
                return -1;
            else
                return 0;
        }
    }
    #region 점수받아옴


    void GetScoreData(System.String data, ref Int32 iIndex, ref _RankStruct tRank)
    {
        int ebracket = 0;

        // The offsets step past the attribute name, '=' and the opening quote. "PCUID" is 5
        // characters plus 2, giving 7. The same rule gives Score 7, Rank 6, FirstName 11 and
        // LastName 10. Each value runs up to the next '"'.
        iIndex = data.IndexOf("PCUID", iIndex);
        iIndex += 7;
        ebracket = data.IndexOf('"', iIndex);
        tRank.iPCUID = System.Int32.Parse(data.Substring(iIndex, ebracket - iIndex));

        // Each search starts where the previous value ended, so the attributes must arrive in this
        // order: PCUID, Score, Rank, FirstName, LastName. Otherwise a later record's value would
        // be read.
        iIndex = data.IndexOf("Score", iIndex);
        iIndex += 7;
        ebracket = data.IndexOf('"', iIndex);
        tRank.score = System.Int32.Parse(data.Substring(iIndex, ebracket - iIndex));

        iIndex = data.IndexOf("Rank", iIndex);
        iIndex += 6;
        ebracket = data.IndexOf('"', iIndex);
        tRank.Rank = System.Int32.Parse(data.Substring(iIndex, ebracket - iIndex));

        iIndex = data.IndexOf("FirstName", iIndex);
        iIndex += 11;
        ebracket = data.IndexOf('"', iIndex);
        tRank.szPlayer = data.Substring(iIndex, ebracket - iIndex);

        iIndex = data.IndexOf("LastName", iIndex);
        iIndex += 10;
        ebracket = data.IndexOf('"', iIndex);
        // The name is stored as FirstName, a single space, then LastName.
        tRank.szPlayer += " " + data.Substring(iIndex, ebracket - iIndex);
    }
    #endregion
    // 서버로부터 점수를 가져오고 점검하는 모든 것을 수행
    IEnumerator LoadWww(string url, WWWForm postdata)
    {
        // bWwwLoadEnd is true while the request is in flight, and OnGUI disables all controls
        // during that time. It goes back to false only at the end of this coroutine.
        bWwwLoadEnd = true;
        www = new WWW(url, postdata);   // 어떤 url로 어떤 데이터를 보낼 것인지 www 변수 만들어 전송해줌

        while (!www.isDone)     // 끝나지 않은 시간만큼 기다림
        {
            yield return new WaitForSeconds(0.1f);
        }

        data = www.data;

        if (www.isDone)   // www가 마쳤다면
        {
            data = www.data;
        }


        // 서버로부터 4부분의 점수를 파싱해옴
        for(int tab = 0;tab < (int) eTab.eTab_Max;tab++) // 네부분의 데이터를 서버로부터 받아옴
        {
            for(int k = 0;k < 10;k++)   
            {
                topScores[tab,k].iPCUID = 0;  // 초기 값
            }
            myScores[tab].iPCUID = 0;   // 초기 값
        }



        // Parsing runs only when the reply contains "SUCCESS". Any other reply leaves the zeroed
        // arrays in place.
        if (data.Contains("SUCCESS"))
        {
            int index = 0; // Search index

            int pos = 0, endpos = 0;    // Search string's position
            string[] endTag = {"</myday","</myweek","</mymonth","</myalltime"};
            string[] endTag2  = {"/day", "/week", "/month", "/alltime"};


            // This moves index from '<' to '<' at most 5 times, until the 6 characters at index
            // contain "myday". That is where the player's own day section starts.
            for(int i = 0;i < 5;i++)
            {
                if(!data.Substring(index,6).Contains("myday"))
                {
                    break;
                }
                index = data.IndexOf('<',index);
            }

            for(int tab = 0;tab < (int)eTab.eTab_Max ;tab++)
            {
                // For each tab in eTab order (day, week, month, all time), the player's own score
                // counts only if a "<score" appears before that tab's closing "my" tag.
                pos = data.IndexOf("<score", index);
                endpos = data.IndexOf(endTag[tab], index);

                if (pos == -1) //점수가 더 없으면 종료
                {                         
                    break;
                }

                if (endpos > pos)       // 나의 점수인 경우
                {
                    index = pos;
                    GetScoreData(data, ref index, ref myScores[tab]);     
                }

                // This advances to the next tag so that the top-ten loop does not find the same
                // score element again.
                index = data.IndexOf('<', index);

                for (int limit = 0; limit < 10; limit++)
                {
                    pos = data.IndexOf("<score", index);
                    endpos = data.IndexOf(endTag2[tab], index);

                    // A row belongs to this tab only while its "<score" comes before the tab's end
                    // tag. The first one after that tag starts the next tab.
                    if (pos == -1 || endpos < pos) // 해당 Tab의 마지막 점수에 도달하면 종료
                    {
                        break;
                    }

                    index = data.IndexOf('<', index);

                    if (data.Substring(index, 6).Contains(endTag2[tab]))     // Tab의 끝에 도달하면 다음 점수를 위해 end로 넘김
                    {
                        // Setting iPCUID to 0 marks the end of this tab's list. RankRight stops
                        // drawing at the first zero.
                        topScores[tab, limit].iPCUID = 0;
                        // This skips past the end tag so that the next tab's search starts after
                        // it.
                        index = data.IndexOf(endTag2[tab], index) + endTag2[tab].Length; // 다음 Tag위치까지 넘김
                        break;
                    }
                    GetScoreData(data, ref index, ref topScores[tab, limit]); 
                }
            }


        }

        bWwwLoadEnd = false;
    }

    #region Update
    void Update()
    {
    }
    #endregion
    #region RankLeft


    ///////////////////////////////////////////
    // Rank Mode의 왼쪽 부분을 그려주는
    // GUI관련 함수
    ///////////////////////////////////////////
    void RankLeft()
    {
        GUI.Label(rectLeftBack, "", mSkin.GetStyle("leftback"));   //Left에 웬 뒤편 배경 체워줌
        GUI.BeginGroup(rectBeginLeftBox); // 왼쪽 박스 열림

        GUI.Label(rectTitleBox, "", titleback);     // Rank 스킨 제목부분
        AvatarUtil.DrawCamera(ownposition, cNPC);   // NPC 찍힌 카메라 영역
        GUI.Label(rectRankStr, strRank, leftBigLabel); // Rank라는 문구 Label

        // NPC 이름
        Color tempC = new Color(1, 1, 0);     // NPC 이름을 노란색으로 표시
        GUI.color = tempC;

        GUI.Label(rectNpcName, strNpcname, leftLabel);  // NPC 이름


        GUI.color = Color.white;  // 다시 원래 색으로 돌려줌

        // Location 부분의 제목 부분 
        GUI.Label(rectLocationBox, "", locationBack);
        GUI.Label(rectLocationStr, TextManager.GetStr("locations"), leftBigLabel);
        
        dist = 6; //여백이 조밀조밀하지 않아, 벌려줌

        GUI.DrawTexture(LocRectBlack, BlackTex);




        // 선정됬던 페이지의 5개의 지역리스트 출력
        for (int i = 0; i < 5; i++)
        {

            //선택됐던 버튼 검정색으로 체워줌
            Rect rectAddBut = new Rect(rectFirstLoc);
            // Rows are stacked at height plus dist. With height 80 and dist 6, row 2 sits 172
            // pixels below the first row.
            rectAddBut.y += i * rectAddBut.height;
            rectAddBut.y += i * dist;

            // The last page can hold fewer than five locations, and drawing stops at iEpSize.
            if (iCurPage * 5 + i >= iEpSize) // 토탈 지역 수보다 많으면 그만침
            {
                break;
            }

            if (GUI.Button(rectAddBut,"",mSkin.button))  // On Lick Event 발생 시
            {

                // This greys out the rest of this OnGUI pass straight after the click. OnGUI
                // re-enables the controls on the next pass unless a load is in progress.
                GUI.enabled = false;

                fTimer = Time.time;

                // 선택된 버튼의 에피소드 값과 이름을 rank모드에 알림
                iCurEp = i + 1;


                // 서버로 데이터 전송
                postdata = new WWWForm();
                postdata.AddField("PCUID", (int)ms.iUniqueID);
                postdata.AddField("EP_ID", EpInfo[iCurPage * 5 + i].EP_ID);
                strLocation = EpInfo[iCurPage * 5 + i].szEPName;
                strAreaName = EpInfo[iCurPage * 5 + i].szAreaName;
                bHigh = true;
                StartCoroutine(LoadWww(url, postdata));
            }

            if(iCurEp == i+1)
            {
                GUI.DrawTexture(rectAddBut, rankclicked);
            }


            // Location Button Rect에 글자 넣는 State
            Rect tRect = new Rect(rectAddBut.x + 75, rectAddBut.y - 20, 350, 100);
            
            GUILayout.BeginArea(tRect);
            GUILayout.FlexibleSpace();
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();

            // The tint is restored after the labels, so only the selected row's text is dark blue.
            Color tmpColor = GUI.color;
            if(iCurEp == i+1)
            {
                Color tColor = new Color(0.0f,0.2f,0.4f);
                GUI.color = tColor;

            }
                     
             GUILayout.Label(EpInfo[iCurPage * 5 + i].szEPName, leftBigLabel);
             GUILayout.Label(EpInfo[iCurPage * 5 + i].szAreaName, leftLabel);
             GUI.color = tmpColor;
             GUILayout.FlexibleSpace();
             GUILayout.EndVertical();
             GUILayout.FlexibleSpace();
            GUILayout.EndArea();


            Rect rectIcon = new Rect(rectAddBut.x + 5, rectAddBut.y + 5, 68, 68);

            GUI.Label(rectIcon, EpInfo[iCurPage * 5 + i].EP_SmallImage, mSkin.GetStyle("npcicon"));

            if (iCurEp == i + 1)
            {
                Rect rectSelectBox = new Rect(rectAddBut.x - 3, rectAddBut.y - 3, rectAddBut.width + 6, rectAddBut.height + 6);
                GUI.Label(rectSelectBox, "", mSkin.GetStyle("TextArea"));

                Rect temp = new Rect(rectAddBut.x + rectAddBut.width, rectAddBut.y + 30, 30,22);
                GUI.DrawTexture(temp,PointTex);
            }

        }

        // This is the zero-based last page. With 12 locations, (12 - 1) / 5 = 2, giving pages 0 to
        // 2. With 0 locations it also gives page 0.
        int maxPage = (iEpSize - 1) / (int) NumDef.Future_EP_Num;     // 마지막 페이지

        if (GUI.Button(rectPrevBut, TextManager.GetStr("previous") + " " + (int)NumDef.Future_EP_Num, prevBut))
        {   // 페이지가 0보다 작으면 0으로 보정
            // Paging clears the selection and the location text. Only row 0 of each top list is
            // zeroed, which is enough because drawing stops at the first zero iPCUID.
            iCurPage = iCurPage - 1 < 0 ? 0 : iCurPage - 1;
            iCurEp = 0;
            strLocation = "";
            strAreaName = "";

            for(int tab = 0;tab < 4;tab++)
            {
                topScores[tab,0].iPCUID= 0;  // 초기 값
                myScores[tab].iPCUID     = 0;   // 초기 값
            }
        }
        if (GUI.Button(rectNextBut,TextManager.GetStr("next")+" "+(int)NumDef.Future_EP_Num,nextBut)) // next버튼 On Lick Event 발생 시
        {   // 최대 페이지 보다 크면 최대 페이지로 설정
            // The page is clamped to maxPage, so Next on the last page stays where it is.
            iCurPage = iCurPage + 1 > maxPage ? maxPage : iCurPage + 1;
            iCurEp = 0;
            strLocation = "";
            strAreaName = "";
            for (int tab = 0; tab < 4; tab++)
            {
                topScores[tab, 0].iPCUID = 0;  // 초기 값
                myScores[tab].iPCUID = 0;   // 초기 값
            }
        }


        // Hover is tested against the button rects, but the arrow textures are drawn into their
        // own boxes.
        if(rectNextBut.Contains(UnityEngine.Event.current.mousePosition))
        {
            r_tmp_tex = r_arrow_tex2;
        }
        else
        {
            r_tmp_tex = r_arrow_tex;
        }
        
        if (rectPrevBut.Contains(UnityEngine.Event.current.mousePosition))
        {
            l_tmp_tex = l_arrow_tex2;
        }
        else
        {
            l_tmp_tex = l_arrow_tex;
        }
        
        GUI.DrawTexture(l_arrow_box, l_tmp_tex);
        GUI.DrawTexture(r_arrow_box, r_tmp_tex);


        int startPage = iCurPage * (int)NumDef.Future_EP_Num + 1;  // 1 부터 보여줌
        // These are 1-based display numbers. On page 2 with 12 locations, the range is 11 to 12
        // rather than 11 to 15.
        int endPage = (startPage + (int)NumDef.Future_EP_Num - 1) <= iEpSize ? startPage + ((int)NumDef.Future_EP_Num - 1) : iEpSize;  // 5 or 2 or 0
 

        strPage = startPage + " - " + endPage;
        Rect tPageRect = rectPage;
        
        GUILayout.BeginArea(rectPage);
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();
        Color tCol = GUI.color;
        GUI.color = UnityEngine.Color.yellow;
        GUILayout.Label(startPage + " - " + endPage, centerSmallLabel);
        GUI.color = tCol;
        GUILayout.Label(" " + TextManager.GetStr("of"), centerSmallLabel);
        GUI.color = UnityEngine.Color.yellow;
        GUILayout.Label(" " + iEpSize, centerSmallLabel);
        GUI.color = tCol;
        GUILayout.Label(" " + TextManager.GetStr("Locations"), centerSmallLabel);
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();

        GUI.BeginGroup(rectBeginLocation);     // location 밑에 EP선택 연한파란색 박스


        GUI.EndGroup();

        GUI.EndGroup(); // 왼쪽 미니창 끝
    }
    #endregion
    #region RankRight

    ////////////////////////////////////////
    // Rank Mode의 오른쪽 부분을 그려주는
    // GUI관련 함수
    ////////////////////////////////////////
    void RankRight()
    {
        
        // 오른쪽 Rank
        GUI.BeginGroup(rectBeginRightBox, rightBack);    //오른쪽 큰 박스 열림   

        GUI.DrawTexture(MyRankRectBlack, BlackTex);
        GUI.DrawTexture(TopRankRectBlack, BlackTex);


        GUI.Label(rectRightLocation, TextManager.GetStr("location") + ":", leftBigLabel);    // 큰 박스 안쪽 Location이라고 적힌 라벨
        
        Color tColor = GUI.color;
        Color tempC = new Color(1, 1, 0);     // 지역 이름을 노란색으로 표시
        GUI.color = tempC;
        
        GUI.Label(rectRightLocationName, strLocation, leftBigLabel);   // 큰 박스 안쪽 지역 이름 표시 라벨 한줄이라 left로 그림
        GUI.color = Color.white;  // 다시 원래 색으로 돌려줌

        tColor = GUI.color;
        GUI.Label(rectLocationFuture, strAreaName, leftLabel);    // 지명 출력

        // The big image is drawn only when a slot is selected, since iCurEp 0 would give index -1.
        if(iCurEp > 0 && EpInfo[iCurPage * 5 + iCurEp - 1].EP_BigImage!= null)
        {
            GUI.DrawTexture(RectEPBigImg,EpInfo[iCurPage * 5 + iCurEp-1].EP_BigImage);     // 지역 사진 출력
        }

        // 랭킹 윗부분 제목들
        Color drawCol = new Color(0.6f, 0.85f, 0.9f);
        GUI.color = drawCol;
        
        GUI.Label(rectRank, "    ", centerLabel);                    // RANK라는 제목이 붙을 버튼모양   
        GUI.Label(rectPlayer, TextManager.GetStr("PLAYER"), centerLabel);      // PLAyER라는 제목이 붙을 버튼모양   
        GUI.Label(rectScore,TextManager.GetStr("TOP SCORE"), centerLabel);    // SCORE라는 제목이 붙을 버튼모양   

        GUI.color = tColor;

        // 본인의 전체 랭킹 기록
        // 만약 받아온 점수가 0이면 그릴 필요없음
        if(myScores[iCurTab].iPCUID != 0)
        {
            // 기록이 있을 경우
            Rect tempRect = MyRankRect;
            // The name column is shifted 70 pixels right and widened by 200. The score column is
            // then shifted another 270 and narrowed back to the base width. The top-ten rows use
            // the same layout.
            tempRect.x += 70;
            tempRect.width += 200;
            GUI.Label(tempRect, myScores[iCurTab].szPlayer, mSkin.GetStyle("rightlabel_s_y")); // PLAyER이름 표시
            tempRect.x += 270;
            tempRect.width -= 200;
            GUI.Label(tempRect, myScores[iCurTab].score.ToString(),mSkin.GetStyle("rightlabel_s_y"));       // 점수 표시
        }
        else            
        {   
            // 기록에 없을 경우
            tColor= GUI.color;
            GUI.color = Color.yellow;
            GUI.Label(WarnWords, TextManager.GetStr("No score registered yet."), mSkin.GetStyle("rightlabel_s_y")); //등록된 점수 없다는 문구 라벨
            GUI.color = tColor;
        }


        // 1~10 상위랭킹 부분
        drawCol = new Color(0.6f, 0.85f, 0.9f);
        GUI.color = drawCol;

        Rect tempRank = new Rect(rectRank.x, rectRank.y + vecTobpStrPos.y + 10,
             rectRank.width, rectRank.height);

        GUI.Label(tempRank, TextManager.GetStr("RANK"), centerLabel);    // RANK라는 제목이 붙을 버튼모양   

        Rect tempPlayer = new Rect(rectPlayer.x, rectPlayer.y + vecTobpStrPos.y + 10,
     rectPlayer.width, rectPlayer.height);
        GUI.Label(tempPlayer, TextManager.GetStr("PLAYER"), centerLabel);      // PLAyER라는 제목이 붙을 버튼모양   


        Rect tempScore = new Rect(rectScore.x, rectScore.y + vecTobpStrPos.y + 10,
             rectScore.width, rectScore.height);
        GUI.Label(tempScore, TextManager.GetStr("TOP SCORE"), centerLabel);    // SCORE라는 제목이 붙을 버튼모양   

        GUI.color = tColor;

        for (int i = 0; i < 10; i++)
        {
            GUIStyle boxStatus = leftLabel;

            // The list ends at the first empty row, so a tab with fewer than ten scores draws only
            // those.
            if (topScores[iCurTab,i].iPCUID == 0)
                break;

            // bHigh is set back to true after every fetch and tab change. The first row whose
            // PCUID matches the player's is remembered once, until the next reset.
            if(bHigh && myScores[iCurTab].iPCUID == topScores[iCurTab,i].iPCUID)
            {
                bHigh = false;
                ihighlite = i;
            }


            Rect pos = TopRankRect;    // 랭킹 1위부터 10위 표시 rank Rect
            // Rows step by the rect height plus 30 pixels.
            pos.y += i * (pos.height + 30);       // 랭킹 10줄  출력하기 위해 좌표값을10줄로 만들어줌
            GUI.Label(pos, topScores[iCurTab,i].Rank.ToString(),mSkin.GetStyle("rightlabel_s_y"));
            pos.x += 70;
            pos.width += 200;
            GUI.Label(pos, topScores[iCurTab, i].szPlayer, mSkin.GetStyle("rightlabel_s_y"));     //player이름 표시 라벨
            pos.x += 270;
            pos.width -= 200;
            GUI.Label(pos, topScores[iCurTab, i].score.ToString(), mSkin.GetStyle("rightlabel_s_y"));   //점수 표시
        }

            // The player's row is drawn a second time in the highlight style, on top of the plain
            // row.
            if (bHigh == false)
            {
                // The offset is added and then removed so that HighliteRect keeps its base
                // position for the next frame. The band moves 30 pixels per row, while the text
                // moves by height plus 30.
                HighliteRect.y += 30 * ihighlite;
                GUI.Label(HighliteRect, "", mSkin.GetStyle("rankhighlight"));
                HighliteRect.y -= 30 * ihighlite;

                GUIStyle boxStatus = mSkin.GetStyle("righthighlabel");   //누적점수 표시란
                Rect pos = TopRankRect;    // 랭킹 1위부터 10위 표시 rank Rect
                pos.y += ihighlite * (pos.height + 30);       // 랭킹 10줄  출력하기 위해 좌표값을10줄로 만들어줌
                GUI.Label(pos, topScores[iCurTab, ihighlite].Rank.ToString(),boxStatus);
                pos.x += 70;
                pos.width += 200;
                GUI.Label(pos, topScores[iCurTab, ihighlite].szPlayer, boxStatus);     //player이름 표시 라벨
                pos.x += 270;
                pos.width -= 200;
                GUI.Label(pos, topScores[iCurTab, ihighlite].score.ToString(), boxStatus);   //점수 표시
                // 자신의 기록이 상위 10위 안에 있으면 highlight
            }

        GUI.BeginGroup(rectBeginTabButton);

        // Tab버튼 윗바
        GUI.Label(rectTabBar, "", tabBar);
        

        // In IMGUI the overlay label drawn before the button appears underneath it, and the hover
        // check picks the "over" skin.
        if (rectAllBut.Contains(UnityEngine.Event.current.mousePosition))
            GUI.Label(rectAllTab, "", weekTabOver);
        else
            GUI.Label(rectAllTab, "", weekTab);

        if (GUI.Button(rectAllBut, TextManager.GetStr("all time"), centerBut))
        {
            // Tab numbers follow eTab: 0 today, 1 week, 2 month, 3 all time. They index myScores
            // and topScores, so changing tabs needs no new request.
            iCurTab = 3;
            strBest = TextManager.GetStr("MY ALL TIME BEST SCORE") + ":";
            strTop = " "+ TextManager.GetStr("ALL TIME TOP 10") + ":";
            bHigh = true;
        }

        if (rectMonthBut.Contains(UnityEngine.Event.current.mousePosition))
            GUI.Label(rectMonthTab, "", weekTabOver);
        else
            GUI.Label(rectMonthTab, "", weekTab);

        if (GUI.Button(rectMonthBut, TextManager.GetStr("this month"), centerBut))
        {
            iCurTab = 2;
            strBest = TextManager.GetStr("MY BEST SCORE THIS MONTH") + ":";
            strTop = " " + TextManager.GetStr("THIS MONTH'S TOP 10") + ":";
            bHigh = true;
        }

        if (rectWeekBut.Contains(UnityEngine.Event.current.mousePosition))
            GUI.Label(rectWeekTab, "", weekTabOver);
        else
            GUI.Label(rectWeekTab, "", weekTab);

        if (GUI.Button(rectWeekBut, TextManager.GetStr("this week"), centerBut))
        {
            iCurTab = 1;
            strBest = TextManager.GetStr("MY BEST SCORE THIS WEEK") + ":";
            strTop = " " + TextManager.GetStr("THIS WEEK'S TOP 10") + ":";
            bHigh = true;
        }

        if (rectTodayBut.Contains(UnityEngine.Event.current.mousePosition))
            GUI.Label(rectTodayTab, "", todayTabOver);
        else
            GUI.Label(rectTodayTab, "", todayTab); 

        if (GUI.Button(rectTodayBut, TextManager.GetStr("today"), centerBut))
        {
            iCurTab = 0;
            strBest = TextManager.GetStr("MY BEST SCORE TODAY") + ":";
            strTop = " " + TextManager.GetStr("TODAY'S TOP 10") + ":";
            bHigh = true;
        }

        // The selected-tab overlay is drawn after the hover skins, so it covers them.
        GUI.Label(TabBox, "", mSkin.GetStyle("tabbackbox"));
        if(iCurTab == 0)
        { GUI.Label(rectTodayTab, "", today); }
        else if(iCurTab == 1)
        { GUI.Label(rectWeekTab, "", week); }
        else if(iCurTab == 2)
        { GUI.Label(rectMonthTab, "", week); }
        else if(iCurTab == 3)
        { GUI.Label(rectAllTab, "", week); }

        // The captions are drawn again as labels so the text sits above the tab overlays drawn
        // after the buttons.
        GUI.Label(rectMonthBut, TextManager.GetStr("this month"), centerBut);
        GUI.Label(rectWeekBut, TextManager.GetStr("this week"), centerBut);
        GUI.Label(rectTodayBut, TextManager.GetStr("today"), centerBut);
        GUI.Label(rectAllBut, TextManager.GetStr("all time"), centerBut);

        GUI.DrawTexture(MyRankRectSky, SkyTex);
        GUI.DrawTexture(TopRankRectSky, SkyTex);

        GUI.EndGroup();
        
        // * My best score today:    MyRank 아래에 놓아야하므로 맨 마지막에 놓음.
        GUI.Label(rectMybest, strBest, mSkin.GetStyle("rightbiglabel"));


        // 전체 top 10 쪽의 제목
        GUI.Label(rectTop, strTop, mSkin.GetStyle("rightbiglabel"));
        
        GUI.EndGroup();  // 오른쪽 박스 끝

        // The help button's return value is not checked, so clicking it has no effect here.
        GUI.Button(HelpButRect, "", mSkin.GetStyle("helpbut"));
    }
    #endregion
}
