/*
 * Plays a movie on screen through a GUITexture, with its sound on an AudioSource. Play builds a
 * GameObject that carries all three components and starts Run, which fetches the movie over WWW or
 * loads it, sizes the texture around the screen center, and starts picture and sound together.
 * IsDone then reports the end, and OnDisable stops and releases the movie.
 */
using System.Collections;
using UnityEngine;

public class cnMoviePlayer : MonoBehaviour
{
	private MovieTexture m_Movie;
	private WWW m_Download;
	string m_FileName;
	bool hasStartedPlayback;

	public bool IsDone()
	{
		if (m_Movie == null)
			return false;

		if (hasStartedPlayback == false)
			return false;

		// True only after playback has started and the movie has stopped playing; before that it
		// stays false.
		return !m_Movie.isPlaying;
	}

	static readonly bool bPlay = false;

	static public cnMoviePlayer Play( string name )
	{
		// Returns null and creates nothing while bPlay is false.
		if ( !bPlay )
			return null;

		GameObject go = new GameObject( name + "play", typeof(AudioSource), typeof(cnMoviePlayer), typeof( GUITexture ) );
		cnMoviePlayer playback = go.GetComponent( typeof(cnMoviePlayer) ) as cnMoviePlayer;
		playback.m_FileName = name;
		playback.StartCoroutine( playback.Run() );
				
		return playback;
	}
	
	private void OnDisable()
	{
		if ( m_Movie )
		{
			m_Movie.Stop();
		}
		
		// Only a movie that came from a download is destroyed here.
		if ( AssetLoader.UseWWW() )
		{
			DestroyImmediate( m_Movie );
		}
		if ( m_Download != null )
		{
			m_Download.Dispose();
		}		
	}
	
	private IEnumerator Run()
	{		
		if ( AssetLoader.UseWWW() )
		{
			string url = AssetLoader.GetFullUrl( "movie/" + m_FileName );
			m_Download = new WWW( url );
	        m_Movie = m_Download.movie;
			// Checks once per frame until the streamed movie is ready to play.
			while( !m_Movie.isReadyToPlay )
				yield return 0;
		}
		else
		{
			m_Movie = AssetLoader.Load( "movie/" + m_FileName, typeof(MovieTexture) ) as MovieTexture;
		}

		guiTexture.texture = m_Movie;
		// With zero scale the on-screen size comes from pixelInset alone, centered at the middle
		// of the screen: a 320 by 240 movie gets an inset from -320 to 320 and from -240 to 240,
		// so 640 by 480 pixels.
		transform.localScale = Vector3.zero;
        transform.position = new Vector3( 0.5f, 0.5f, 0 );
		
		Rect r = new Rect();
		r.xMin = -guiTexture.texture.width;
	    r.xMax = guiTexture.texture.width;
	    r.yMin = -guiTexture.texture.height;
        r.yMax = guiTexture.texture.height;
		guiTexture.pixelInset = r;

        audio.clip = m_Movie.audioClip;
		
		hasStartedPlayback = true;		
		m_Movie.Play();
		audio.Play();
	}

	public void Stop()
	{
		if ( m_Movie )
		{
			m_Movie.Stop();
		}
		
		if ( audio )
		{
			audio.Stop();
		}
	}
}
