/*
 * Awake takes a snapshot of GameControl's values as they stand then, cloning each array so that
 * later changes made in place leave the snapshot alone. It then reads the save slot number and
 * loads that slot. Every load goes through Load, which rebuilds each field either from saved text
 * or, for a reset, from the snapshot, and ResetPrefs and UnlockPrefs then write the slot back.
 * Awake needs a GameControl already in the scene, and Key reads gameSlot, so changing the slot
 * changes which keys all later calls read and write.
 */
using System;
using UnityEngine;

/// <summary>
/// Saves the player's progress per save slot in PlayerPrefs, under "slotN_" keys; lists are saved
/// as comma-separated numbers. A slot never saved reads as a new game: the scene's starting values.
/// </summary>
[Serializable]
public class GamePrefs : MonoBehaviour
{
    private GameControl gameControl;
    private int startTokens;
    private int startBoard;
    private int startOutfit;
    private int[] startMissions;
    private int[] startBoards;
    private int[] startOutfits;
    private int[] startGrabs;
    private int[] startScores;
    private int[] startMedals;

    public virtual void Awake()
    {
        gameControl = ((GameControl) UnityEngine.Object.FindObjectOfType(typeof(GameControl)));
        startTokens = gameControl.tokens;
        startBoard = gameControl.activeBoard;
        startOutfit = gameControl.activeOutfit;
        startMissions = ((int[]) gameControl.missions.Clone());
        startBoards = ((int[]) gameControl.boards.Clone());
        startOutfits = ((int[]) gameControl.outfits.Clone());
        startGrabs = ((int[]) gameControl.grabs.Clone());
        startScores = ((int[]) gameControl.scores.Clone());
        startMedals = ((int[]) gameControl.medals.Clone());
        // This is read before ReadPrefs because Key builds every slot key from gameSlot.
        gameControl.gameSlot = PlayerPrefs.GetInt("gameSlot", gameControl.gameSlot);
        ReadPrefs();
    }

    public virtual void WriteSlot()
    {
        // The slot number is kept outside any slot, and only this method writes it; WritePrefs
        // leaves it alone.
        PlayerPrefs.SetInt("gameSlot", gameControl.gameSlot);
    }

    public virtual void WritePrefs()
    {
        PlayerPrefs.SetInt(Key("tokens"), gameControl.tokens);
        PlayerPrefs.SetInt(Key("activeBoard"), gameControl.activeBoard);
        PlayerPrefs.SetInt(Key("activeOutfit"), gameControl.activeOutfit);
        // An array holding 1, 0 and 0 is stored as 1,0,0.
        PlayerPrefs.SetString(Key("missions"), string.Join(",", gameControl.missions));
        PlayerPrefs.SetString(Key("boards"), string.Join(",", gameControl.boards));
        PlayerPrefs.SetString(Key("outfits"), string.Join(",", gameControl.outfits));
        PlayerPrefs.SetString(Key("grabs"), string.Join(",", gameControl.grabs));
        PlayerPrefs.SetString(Key("scores"), string.Join(",", gameControl.scores));
        PlayerPrefs.SetString(Key("medals"), string.Join(",", gameControl.medals));
    }

    public virtual void ReadPrefs()
    {
        Load(true);
    }

    public virtual void ResetPrefs()
    {
        Load(false);
        WritePrefs();
    }

    public virtual void UnlockPrefs()
    {
        // The change is made in place and only zeros become 1, so 10,0,3 turns into 10,1,3.
        Unlock(gameControl.missions);
        Unlock(gameControl.boards);
        Unlock(gameControl.outfits);
        Unlock(gameControl.grabs);
        WritePrefs();
    }

    private void Load(bool saved)
    {
        gameControl.tokens = ReadInt("tokens", startTokens, saved);
        gameControl.activeBoard = ReadInt("activeBoard", startBoard, saved);
        gameControl.activeOutfit = ReadInt("activeOutfit", startOutfit, saved);
        gameControl.missions = ReadList("missions", startMissions, gameControl.missions, saved);
        gameControl.boards = ReadList("boards", startBoards, gameControl.boards, saved);
        gameControl.outfits = ReadList("outfits", startOutfits, gameControl.outfits, saved);
        gameControl.grabs = ReadList("grabs", startGrabs, gameControl.grabs, saved);
        gameControl.scores = ReadList("scores", startScores, gameControl.scores, saved);
        gameControl.medals = ReadList("medals", startMedals, gameControl.medals, saved);
    }

    private int ReadInt(string key, int start, bool saved)
    {
        return saved ? PlayerPrefs.GetInt(Key(key), start) : start;
    }

    private int[] ReadList(string key, int[] start, int[] current, bool saved)
    {
        // Keeps the length that the game uses now, so an edition that cut its lists keeps the cut.
        int[] list = new int[current.Length];
        // Start values fill the list first: with 15 start boards and 13 in use, the first 13 are
        // copied, and a longer current list keeps zeros past the start values.
        Array.Copy(start, list, Math.Min(start.Length, list.Length));
        // Saved entries then overwrite the front of the list: a saved 1,1 over a list of 12 sets
        // the first two and keeps the start values for the rest. A non-number throws
        // FormatException, and when saved is false nothing is read.
        string[] values = (saved ? PlayerPrefs.GetString(Key(key), string.Empty) : string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
        for (int a = 0; a < Math.Min(values.Length, list.Length); a++)
        {
            list[a] = int.Parse(values[a]);
        }
        return list;
    }

    private string Key(string name)
    {
        // Slot 2 gives slot2_tokens.
        return "slot" + gameControl.gameSlot + "_" + name;
    }

    private void Unlock(int[] list)
    {
        for (int a = 0; a < list.Length; a++)
        {
            if (list[a] == 0)
            {
                list[a] = 1;
            }
        }
    }
}
