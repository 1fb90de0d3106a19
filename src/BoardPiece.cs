/*
 * Holds one board cell's content (a type number plus optional state, direction and variation) and
 * converts it to and from a text form such as "4|state:1|variation:2". Live links to a Unit or
 * TerrainBlock feed UpdateAttributes, which copies their current values in before saving. Clone
 * goes through ToString and the string constructor, so a clone keeps only what the text records
 * and never those links.
 */
using UnityEngine;

[System.Serializable]
public class BoardPiece
{
    public int state;
    /// <summary>
    /// recordState and recordDirection force their field into ToString even when its value is zero.
    /// </summary>
    public bool recordState;
    public Util.direction direction;
    public bool recordDirection;
    public Unit unit;
    public TerrainBlock terrainBlock;
    public int type;
    public int variation;

    public BoardPiece(int type)
    {
        this.type = type;
        recordState = false;
        recordDirection = false;
        unit = null;
        terrainBlock = null;
    }

    /// <summary>
    /// Needs a non-null unit, since it reads the unit's direction at once; direction is always
    /// recorded.
    /// </summary>
    public BoardPiece(int type, Unit unit)
    {
        this.unit = unit;
        this.type = type;
        this.recordState = false;
        this.recordDirection = true;
        this.direction = unit.currentDirection;
        this.terrainBlock = null;
    }

    public BoardPiece(string boardPieceString)
    {
        // Segments after the first are "key:value" pairs, and empty segments, as in "4||state:1",
        // are skipped. A non-numeric first segment makes int.Parse throw.
        string[] boardPieceAttributes = boardPieceString.Split('|');
        type = int.Parse(boardPieceAttributes[0]);
        for(int i = 1; i< boardPieceAttributes.Length; i++)
        {
            if(boardPieceAttributes[i]!=string.Empty)
                AddAttribute(boardPieceAttributes[i]);
        }
        unit = null;
        terrainBlock = null;
    }

    public void UpdateDirection()
    {
        direction = unit.currentDirection;
    }

    public void AddAttribute(string attribute)
    {
        string[] attributeKeyValue = attribute.Split(':');
        // Unknown keys are ignored. Direction is parsed by enum name, the same form ToString
        // writes.
        switch (attributeKeyValue[0])
        {
            case "state":
                recordState = true;
                state =  int.Parse(attributeKeyValue[1]);
                break;
            case "direction":
                recordDirection = true;
                direction = (Util.direction)System.Enum.Parse(typeof(Util.direction), attributeKeyValue[1]);
                break;
            case "variation":
                variation = int.Parse(attributeKeyValue[1]);
                break;
        }
    }
    
    public override string ToString()
    {
        string result = string.Empty;
        result+= type;
        // A state above zero is written even without recordState, so the clone of such a piece
        // comes back with recordState set.
        if(recordState || state>0)
            result = result  + "|state:" + this.state;
        if(recordDirection || direction>0)
            result = result  + "|direction:" + this.direction;
        if(variation != 0)
            result = result  + "|variation:" + this.variation;
        return result;
    }

    public void UpdateAttributes()
    {   
        if(unit!=null)
        {
            recordDirection = true;
            direction = unit.currentDirection;
        }
        if(terrainBlock!=null)
        {
            // Only switchable blocks record state, while variation is copied from any block.
            if(terrainBlock.GetComponent<SwitchableTerrainBlock>()!=null)
            {
                recordState = true;
                state = terrainBlock.state;
            }
            variation = terrainBlock.variation;
        }
    }

    public BoardPiece Clone()
    {
        BoardPiece boardPieceClone = new BoardPiece(this.ToString());
        return boardPieceClone;
    }
}
