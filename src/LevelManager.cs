using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds the chapters, read from the chapters XML in Resources, and the chapter and level being
/// played. Both indices are 1-based: chapters[currentChapterIndex - 1].levels[currentLevelIndex - 1].
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public Chapter[] chapters;
    public int currentChapterIndex = 1;
    public int currentLevelIndex = 1;
    /// <summary>
    /// The easy levels of a chapter; the levels after them are the challenge levels.
    /// </summary>
    public int numberOfLevelsPerChapter = 9;
    public string chaptersFile = "chapters";

    /// <summary>
    /// The chapters are read here, so PlayerData.Start can size its arrays from them.
    /// </summary>
    void Awake()
    {
        Instance = this;
        ReadChapters(Resources.Load<TextAsset>(chaptersFile).text);
    }

    /// <summary>
    /// On a first run there is no save and PlayerData.Load never runs, so the unlocked levels, the
    /// scores and the first energy start here. A save, when there is one, is loaded over them later.
    /// </summary>
    void Start()
    {
        PlayerData.Instance.InitializeUnlockedLevels(chapters.Length);
    }

    /// <summary>
    /// Copiar o level como string: the level's text, as the chapters file holds one level, goes to
    /// the log and to the clipboard, so it can be pasted into a chapter of that file.
    /// </summary>
    public void CopyLevel(Level level)
    {
        level.UpdateBoardPieceAttributes();
        string text = LevelText(level);
        Debug.Log(text);
        GUIUtility.systemCopyBuffer = text;
    }

    void ReadChapters(string xml)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(xml);
        XmlNodeList chapterNodes = document.DocumentElement.SelectNodes("chapter");
        chapters = new Chapter[chapterNodes.Count];
        for (int i = 0; i < chapters.Length; i++)
        {
            XmlElement chapterNode = (XmlElement)chapterNodes[i];
            chapters[i] = new Chapter();
            chapters[i].id = int.Parse(chapterNode.GetAttribute("id"));
            chapters[i].chapterName = chapterNode.GetAttribute("name");
            XmlNodeList levelNodes = chapterNode.SelectNodes("level");
            chapters[i].levels = new Level[levelNodes.Count];
            for (int j = 0; j < levelNodes.Count; j++)
            {
                chapters[i].levels[j] = ReadLevel((XmlElement)levelNodes[j]);
            }
        }
    }

    /// <summary>
    /// Each grid holds width x height cells separated by spaces, one line per row, the top row
    /// (y = height - 1) first, so the file reads like the board on screen.
    /// </summary>
    Level ReadLevel(XmlElement levelNode)
    {
        Level level = new Level(int.Parse(levelNode.GetAttribute("width")), int.Parse(levelNode.GetAttribute("height")));
        level.id = int.Parse(levelNode.GetAttribute("id"));
        level.referenceTime = float.Parse(levelNode.GetAttribute("referenceTime"), CultureInfo.InvariantCulture);
        string[] board = Cells(levelNode, "board");
        string[] units = Cells(levelNode, "units");
        string[] props = Cells(levelNode, "props");
        string[] things = Cells(levelNode, "things");
        for (int i = 0; i < level.width * level.height; i++)
        {
            int x = i % level.width;
            int y = level.height - 1 - i / level.width;
            level.boardMap[x, y] = new BoardPiece(board[i]);
            level.unitMap[x, y] = new BoardPiece(units[i]);
            level.propMap[x, y] = int.Parse(props[i]);
            level.thingMap[x, y] = int.Parse(things[i]);
        }
        level.CopyBoardMap();
        return level;
    }

    string[] Cells(XmlElement levelNode, string grid)
    {
        return levelNode[grid].InnerText.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
    }

    string LevelText(Level level)
    {
        StringBuilder text = new StringBuilder();
        text.Append("    <level id=\"" + level.id + "\" width=\"" + level.width + "\" height=\"" + level.height
            + "\" referenceTime=\"" + level.referenceTime.ToString(CultureInfo.InvariantCulture) + "\">\n");
        AppendGrid(text, "board", level, (x, y) => level.boardMap[x, y].ToString());
        AppendGrid(text, "units", level, (x, y) => level.unitMap[x, y].ToString());
        AppendGrid(text, "props", level, (x, y) => level.propMap[x, y].ToString());
        AppendGrid(text, "things", level, (x, y) => level.thingMap[x, y].ToString());
        text.Append("    </level>\n");
        return text.ToString();
    }

    void AppendGrid(StringBuilder text, string grid, Level level, System.Func<int, int, string> cell)
    {
        text.Append("      <" + grid + ">\n");
        for (int y = level.height - 1; y >= 0; y--)
        {
            text.Append("       ");
            for (int x = 0; x < level.width; x++)
            {
                text.Append(" " + cell(x, y));
            }
            text.Append("\n");
        }
        text.Append("      </" + grid + ">\n");
    }
}
