/*
 * Loads Spine skeleton data assets from Resources by name and caches them so each is loaded once.
 * The first manager becomes the shared instance and preloads the listed names; any later one
 * destroys its own GameObject.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;

public class SkeletonManager : MonoBehaviour 
{
    private Dictionary<string, SkeletonDataAsset> cachedSkeletonAssets = new Dictionary<string, SkeletonDataAsset>();

    public string[] preloadSkeletonNames;

    public static SkeletonManager instance { get; private set; }

	
	void Awake () 
	{
        if (instance == null)
        {
            instance = this;

            foreach (string skeletonName in preloadSkeletonNames)
            {
                LoadSkeletonByName( skeletonName );
            }
        }
        else
        {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// Runs on every destroyed manager; only the shared one clears instance.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public SkeletonDataAsset GetSkeletonData(String skeletonName)
    {
        // Returns null when the asset cannot be loaded; the error is already logged.
        if (LoadSkeletonByName( skeletonName ))
        {
            return cachedSkeletonAssets[ skeletonName ];
        }
        return null;
    }
    // returns true if successful
    private bool LoadSkeletonByName(string skeletonName)
    {
        if (cachedSkeletonAssets.ContainsKey( skeletonName ))
        {
            return true;
        }

        // Failures are not cached, so a missing name is searched for and logged again on every
        // request.
        SkeletonDataAsset data = Resources.Load<SkeletonDataAsset>( skeletonName );

        if (data != null)
        {
            cachedSkeletonAssets.Add( skeletonName, data );
            // Asks the asset for its skeleton data now rather than on first use.
            data.GetSkeletonData( false );
            return true;
        }
        else
        {
            Debug.LogError( string.Format( "Failed to load skeleton named {0}. Check that it is in a Resources folder",  skeletonName ) );
            return false;
        }

    }
}
