/*
 * Stores one attribute byte per terrain heightmap sample and finds which enabled terrain covers a
 * world XZ point. OnEnable registers the terrain's XZ rectangle in a shared static list and
 * OnDisable removes it. GetAttributes and GetHeight scan that list in registration order and
 * delegate to the first table whose rectangle contains the point. Points outside every terrain
 * give 0 attributes or a height of -300.
 */
using UnityEngine;
using System.Collections;

public class MapAttributeTable : MonoBehaviour
{
	static System.Collections.ArrayList jalvelorLookups = new System.Collections.ArrayList();

	private struct JalvelorLookup
	{
		public MapAttributeTable table;
		public Rect area;

		public JalvelorLookup( MapAttributeTable t, Rect a )
		{
			table = t;
			area = a;
		}
	}

	public byte[] attributes;

	JalvelorLookup lookup;
	Terrain terrain;
	TerrainData t;

	private byte GetAttributesFromTable(Vector3 pos)
	{

		if (terrain == null)
			terrain = (Terrain) GetComponent(typeof(Terrain));

		if (t == null)
			t = terrain.terrainData;

		// One tile is one heightmap cell; a 1000-unit terrain with a 513-sample heightmap gives
		// 1000/512 ≈ 1.95 units per tile.
		float tileWidth = t.size.x / (t.heightmapWidth - 1);
		float tileLength = t.size.z / (t.heightmapHeight - 1);

		float worldDeltaX = pos.x - transform.position.x;
		float worldDeltaZ = pos.z - transform.position.z;

		int tileX = (int)Mathf.Floor( worldDeltaX / tileWidth );
		int tileZ = (int)Mathf.Floor( worldDeltaZ / tileLength );

		// Index heightmapWidth-1 is accepted, so a point on the far edge still maps to a sample;
		// attributes are row-major with heightmapWidth as the stride.
		if (tileX < 0 || tileZ < 0 || tileX > t.heightmapWidth-1 || tileZ > t.heightmapHeight-1)
		{
			Logger.LogError ( "Trying to access out-of-bounds terrain (" + tileX + "," + tileZ + ").");
			return 0;
		}
		else
		{
			return attributes[tileX + tileZ * t.heightmapWidth];
		}
	}

    private float GetSampleHeight(Vector3 pos)
    {

        if (terrain == null)
            terrain = (Terrain)GetComponent(typeof(Terrain));

        // SampleHeight is relative to the terrain, so the terrain's own y is added to give a world
        // height.
        return terrain.SampleHeight(pos) + transform.position.y;
    }

	void OnEnable()
	{
		TerrainData data = ((Terrain) GetComponent(typeof(Terrain))).terrainData;
		lookup = new JalvelorLookup( this, new Rect( transform.position.x, transform.position.z, data.size.x, data.size.z ) );
		jalvelorLookups.Add( lookup );
	}

	void OnDisable()
	{
		// ArrayList.Remove finds the entry by struct value equality, matching the lookup stored in
		// OnEnable.
		jalvelorLookups.Remove( lookup );
	}

	public static byte GetAttributes( Vector3 pos )
	{
		Vector2 pos2D = new Vector2( pos.x, pos.z );


            // The index is rechecked against the current count on each step, so a list that
            // shrinks mid-scan is not read past its end.
            int tmp = jalvelorLookups.Count;
            for (int i = 0; i < tmp; i++)
            {
                if (i < jalvelorLookups.Count)
                {
                    JalvelorLookup t = (JalvelorLookup)jalvelorLookups[i];

                    if (t.area.Contains(pos2D))
                    {
                        return ((JalvelorLookup)jalvelorLookups[i]).table.GetAttributesFromTable(pos);
                    }
                }
            }

        

		return 0;
	}

    public static float GetHeight(Vector3 pos)
    {

        Vector2 pos2D = new Vector2(pos.x, pos.z);


        int tmp = jalvelorLookups.Count;
        for(	int i = 0; i < tmp; i++){
		    if (i < jalvelorLookups.Count) {
			    JalvelorLookup t = (JalvelorLookup) jalvelorLookups[i];

			    if (t.area.Contains( pos2D ) ) {
				    return ((JalvelorLookup) jalvelorLookups[i]).table.GetSampleHeight(pos);
			    }
		    }
	    } 

        return -300.0f;
    }
}
