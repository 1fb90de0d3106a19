/*
 * Saves and loads player progress through Easy Save (ES2), with AudioManager and PlayerData each
 * handling their own keys. The key "save_name" marks that a save exists: Save writes it first,
 * LoadCoroutine only restores data when it exists, and DeleteData and PrepareDataToUnlockChapter
 * only delete when it exists. The RelentlessSave overloads retry a single ES2.Save until it
 * succeeds or 1000 attempts have thrown. A successful read sets loaded, after which Load does
 * nothing; when no save is found, loaded stays false and a later Load starts another attempt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ES2Internal;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class SaveManager : MonoBehaviour
{

    public static SaveManager Instance;

    private bool loaded;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Load();
    }

    
    /// <summary>
    /// Prefix for the keys this class writes, such as the volume keys.
    /// </summary>
    public static string identifier = "player0_";

    public void Save()
    {
        // Stores the identifier string under "save_name"; that key is what Exists checks on load.
        RelentlessSave(identifier, "save_name");

        AudioManager.Instance.Save();

        PlayerData.Instance.Save();
    }

    public void Load()
    {
        if(!loaded)
            StartCoroutine(LoadCoroutine());
    }


    

    private IEnumerator LoadCoroutine()
    {
        //idk why but it breaks if i dont wait a frame
        yield return new WaitForSeconds(0.1f);
        
		if ( ES2.Exists( "save_name" ) )
		{
            // Volumes are restored before PlayerData.Load.
            AudioManager.Instance.SetMusicVolume(ES2.Load<float>(identifier + "music_volume"));
            AudioManager.Instance.SetSoundVolume(ES2.Load<float>(identifier + "sound_volume"));
            PlayerData.Instance.Load();
            loaded = true;
        }
    }


    public void RelentlessSave(float param, string identifier)
    {
        bool unfinishedSaveProcess = true;
        int maxTries = 1000;

        // Exceptions are swallowed; after 1000 failed tries the method returns without saving and
        // without reporting it.
        while(unfinishedSaveProcess && maxTries > 0)
        {
            try{
                ES2.Save(param, identifier);
                unfinishedSaveProcess = false;   
            }catch{
                maxTries--;
            }
        }
    }

    public void RelentlessSave(string param, string identifier)
    {
        bool unfinishedSaveProcess = true;
        int maxTries = 1000;

        while(unfinishedSaveProcess && maxTries > 0)
        {
            try{
                ES2.Save(param, identifier);
                unfinishedSaveProcess = false;   
            }catch{
                maxTries--;
            }
        }
    }

    public void RelentlessSave(int[] param, string identifier)
    {
        bool unfinishedSaveProcess = true;
        int maxTries = 1000;

        while(unfinishedSaveProcess && maxTries > 0)
        {
            try{
                // A single-element array is saved as a plain int; an empty array throws on every
                // try, so all 1000 tries are spent and nothing is saved.
                if(param.Length > 1)
                    ES2.Save(param, identifier);
                else
                    ES2.Save(param[0], identifier);
                unfinishedSaveProcess = false;   
            }catch{
                maxTries--;
            }
        }
    }

    public void RelentlessSave(bool[] param, string identifier)
    {
        bool unfinishedSaveProcess = true;
        int maxTries = 1000;

        while(unfinishedSaveProcess && maxTries > 0)
        {
            try{
                ES2.Save(param, identifier);
                unfinishedSaveProcess = false;   
            }catch{
                maxTries--;
            }
        }
    }

    public void RelentlessSave(long[] param, string identifier)
    {
        bool unfinishedSaveProcess = true;
        int maxTries = 1000;

        while(unfinishedSaveProcess && maxTries > 0)
        {
            try{
                ES2.Save(param, identifier);
                unfinishedSaveProcess = false;   
            }catch{
                maxTries--;
            }
        }
    }

    public void DeleteData()
    {
        if(ES2.Exists("save_name"))
        {
            ES2.Delete("save_name");
            ES2.Delete(identifier + "music_volume");
            ES2.Delete(identifier + "sound_volume");

            PlayerData.Instance.Delete();
            
            MonoBehaviour.print("delete everything");
        }
    }

    public void UnlockAll()
    {
        PlayerData.Instance.UnlockAllChapters();
    }
    
    /// <summary>
    /// Resets any existing save by deleting, saving and reloading PlayerData, then unlocks levels
    /// through PlayerData; the unlock step runs even when no save exists.
    /// </summary>
    public void PrepareDataToUnlockChapter()
    {
        if(ES2.Exists("save_name"))
        {
            ES2.Delete("save_name");
            ES2.Delete(identifier + "music_volume");
            ES2.Delete(identifier + "sound_volume");

            PlayerData.Instance.Delete();
            PlayerData.Instance.Save();
            PlayerData.Instance.Load();
        }

        PlayerData.Instance.UnlockJustEnoughLevelsToBeAbleToUnlockAChapter();
    }
}
