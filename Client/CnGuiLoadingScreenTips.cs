using UnityEngine;

public class CnGuiLoadingScreenTips:MonoBehaviour
{
  public TextAsset taTips;
  private string[] arrTips;
  // Use this for initialization
  void Awake()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
  public string RandomPickTips()
  {
    	// Tip file is chosen by the language suffix, so each language needs its own GameTips
    	// resource.
    	taTips = (TextAsset)Resources.Load("GameTips" + localized.attachStr[(int)localized.local]);  
      arrTips = taTips.text.Split('\n');      
      // The upper bound is exclusive, so with n lines the last one is never picked; a trailing
      // newline leaves an empty last line.
      int rand = Random.Range(0,(arrTips.Length-1));         
    return arrTips[rand];
    

  }

}
