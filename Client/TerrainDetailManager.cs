/*
 * Copies detail object distance, basemap distance and heightmap pixel error from the graphics
 * options onto this game object's Terrain, and Start registers the object with OptionObserver.
 */
using UnityEngine;
using System.Collections;

public class TerrainDetailManager : MonoBehaviour
{
    IEnumerator Start()
    {
        OptionObserver.RegisterForNotifications(this.gameObject);
        yield return 0;
    }

    public void SetupRenderOptions()
    {
        Terrain terrain = gameObject.GetComponent(typeof(Terrain)) as Terrain;
        // Unity's implicit bool is false when no Terrain is attached, so that case only logs an
        // error.
        if (terrain)
        {
            terrain.detailObjectDistance    = cnOption.graphicOption.GetDetailObjectCull();
            terrain.basemapDistance         = cnOption.graphicOption.GetBasemapDistance();
            terrain.heightmapPixelError     = cnOption.graphicOption.GetHeightMapPixelError();
        }
        else
        {
            Logger.LogError("TerrainData not found -");
        }
    }
}
