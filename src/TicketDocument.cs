/*
 * Holds one player's 5x5 bingo ticket and tracks which of its numbers have been matched.
 * SetCellProperties places cells and seeds mUnMatchedOwnCellNumber with every number except the
 * center (2,2). Matching calls then move numbers from that list into mMatchedNumber and set each
 * cell's isMatching flag. checkBingo reads only those flags, while GetPowerItemInfo(int) draws
 * from the unmatched list.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class TicketDocument : DocumentBase
{
    public enum STAMP {
        UNMARK,
        MARK
    };

    /// <summary>
    /// Indexed [row, col]; entries stay null until SetCellProperties fills them, and
    /// RemoveCellProperties sets them back to null.
    /// </summary>
    private CellProperties[,] mArrayCellNumber = new CellProperties[5, 5];

    /// <summary>
    /// Numbers not yet matched and still open for item placement, filled by SetCellProperties and
    /// drained by matching and by GetPowerItemInfo(int).
    /// </summary>
    public List<string> mUnMatchedOwnCellNumber = new List<string>();
    public List<string> mMatchedNumber = new List<string>();
    /// <summary>
    /// Raw ushort values queued by SetRefreshMatchedCell and handed out as an array by
    /// GetRefreshMatchedCell.
    /// </summary>
    public List<ushort> mRefreshMatchedCell = new List<ushort>();

    public List<int> mMustIncludeNumbers = new List<int>();

    /// <summary>
    /// row and col start at -1 and are set when the cell is placed through SetCellProperties, which
    /// RemoveCellProperties relies on to clear the right slot.
    /// </summary>
    public class CellProperties
    {
        public string number;
        public int itemType;
        public int state;
        public bool isMatching;
        public int row;
        public int col;
        public bool isNull;

        public CellProperties(string number, int itemType, int state)
        {
            this.number = number;
            // itemType always starts at -1 in both constructors; GetPowerItemInfo(int) and the
            // four-argument SetStateInCellProperties assign it later.
            this.itemType = -1;
            this.state = state;
            isMatching = false;
            row = -1;
            col = -1;
            isNull = false;
        }

        public CellProperties(string number, int itemType, int state, bool matching)
        {
            this.number = number;
            this.itemType = -1;
            this.state = state;
            isMatching = matching;
            row = -1;
            col = -1;
            isNull = false;
        }
    }

    public TicketDocument()
    {
        mUnMatchedOwnCellNumber.Clear();
    }

    /// <summary>
    /// Writes the position into the cell itself so RemoveCellProperties can later find its slot
    /// from the cell alone.
    /// </summary>
    public void SetCellProperties(int row, int col, CellProperties cell)
    {
        cell.row = row;
        cell.col = col;
        mArrayCellNumber[row, col] = cell;

        // The center cell is stored in the grid but never enters mUnMatchedOwnCellNumber, so
        // GetPowerItemInfo(int) cannot pick it.
        if (row == 2 && col == 2)
        {
        }
        else
        {
            mUnMatchedOwnCellNumber.Add(cell.number);
        }
    }

    public void RemoveCellProperties(CellProperties cell)
    {
        mUnMatchedOwnCellNumber.Remove(cell.number);
        mArrayCellNumber[cell.row, cell.col] = null;
    }

    public void RemoveRemainOwnCellNumber(int row, int col)
    {
    }

    /// <summary>
    /// Scans row by row and returns {row, col} of the first cell whose number equals val, or null
    /// when none does.
    /// </summary>
    public int[] GetCellPosByNumber(string val)
    {
        for (int i = 0; i < mArrayCellNumber.GetLength(0); i++)
        {
            for (int n = 0; n < mArrayCellNumber.GetLength(1); n++)
            {
                if (mArrayCellNumber[i, n].number.Equals(val))
                {
                    int[] pos = {i, n};
                    return pos;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Collects cells whose state is 1 but whose isMatching flag is false, in row-major order;
    /// returns an empty list when there are none.
    /// </summary>
    public List<CellProperties> GetWrongCells()
    {
        List<CellProperties> cellItemWrong = new List<CellProperties>();
        for (int i = 0; i < mArrayCellNumber.GetLength(0); i++)
        {
            for (int j = 0; j < mArrayCellNumber.GetLength(1); j++)
            {
                CellProperties cell = mArrayCellNumber[i, j];
                if (!cell.isMatching && cell.state == 1)
                    cellItemWrong.Add(cell);
            }
        }

        return cellItemWrong;
    }


    public CellProperties GetCellPropertiesByNumber(string val)
    {
        for (int i = 0; i < mArrayCellNumber.GetLength(0); i++)
        {
            for (int n = 0; n < mArrayCellNumber.GetLength(1); n++)
            {
                if (mArrayCellNumber[i, n].number.Equals(val))
                {
                    return mArrayCellNumber[i, n];
                }
            }
        }

        return null;
    }

    public CellProperties GetPowerItemInfo()
    {
        return null;
    }

    /// <summary>
    /// Picks a random unmatched number and removes it from the list so it is not drawn twice, then
    /// tags its cell with type. Random.Range with int arguments excludes the maximum, so with 4
    /// numbers left rand is 0 to 3. Returns null when the list is empty.
    /// </summary>
    public CellProperties GetPowerItemInfo(int type)
    {
        if (mUnMatchedOwnCellNumber.Count >= 1)
        {
            int rand = UnityEngine.Random.Range(0, mUnMatchedOwnCellNumber.Count);
            string targetNum = mUnMatchedOwnCellNumber[rand];

            mUnMatchedOwnCellNumber.Remove(targetNum);

            int itemType = type;
            int[] cellPos = GetCellPosByNumber(targetNum);

            mArrayCellNumber[cellPos[0], cellPos[1]].itemType = itemType;

            CellProperties changeCell = mArrayCellNumber[cellPos[0], cellPos[1]];
            changeCell.itemType = itemType;

            return changeCell;
        }
        return null;
    }

    public string getNumberInCellProperties(int row, int col)
    {
        return mArrayCellNumber[row, col].number;
    }

    public void SetStateInCellProperties(int row, int col, int state)
    {
        mArrayCellNumber[row, col].state = state;
    }

    public void SetStateInCellProperties(int row, int col, int state, int itemType)
    {
        mArrayCellNumber[row, col].state = state;
        mArrayCellNumber[row, col].itemType = itemType;
    }

    public int getStateInCellProperties(int row, int col)
    {
        return mArrayCellNumber[row, col].state;
    }

    /// <summary>
    /// Sets the flag and moves the number from the unmatched to the matched list. Marking a number
    /// already in mMatchedNumber throws ArgumentOutOfRangeException after the flag and the removal
    /// have been applied.
    /// </summary>
    public void MarkMatchingCell(int row, int col, bool isMatching)
    {
        mArrayCellNumber[row, col].isMatching = isMatching;
        mUnMatchedOwnCellNumber.Remove(mArrayCellNumber[row, col].number);

        if (!mMatchedNumber.Contains(mArrayCellNumber[row, col].number))
            mMatchedNumber.Add(mArrayCellNumber[row, col].number);
        else
            throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Replaces the matched list and drops those numbers from the unmatched list; the cells'
    /// isMatching flags are left unchanged, so checkBingo does not see these matches.
    /// </summary>
    public void SetMatchingNumbers(List<string> numbers)
    {
        mMatchedNumber.Clear();
        mMatchedNumber.AddRange(numbers);

        foreach (string matchedNumber in numbers)
        {
            mUnMatchedOwnCellNumber.Remove(matchedNumber);
        }
    }

    public void SetMatchCellNumbers(string num)
    {
        mMatchedNumber.Add(num);
    }

    public void SetUnMatchCellNumbers(string num)
    {
        mUnMatchedOwnCellNumber.Add(num);
    }


    public CellProperties GetCellProperties(int row, int col)
    {
        return mArrayCellNumber[row, col];
    }

    /// <summary>
    /// Checks each row, each column, both diagonals, then the four corners. Within a line the count
    /// restarts at zero and the scan stops at the first unmatched cell. So a row whose third cell
    /// is unmatched stops at a count of 2 and never reaches 5.
    /// </summary>
    public bool checkBingo()
    {
        int cellMatchedCount = 0;
        int r = 0;
        int c = 0;

        for (r = 0; r < 5; r++)
        {
            for (c = 0; c < 5; c++)
            {
                if (mArrayCellNumber[r, c].isMatching)
                {
                    cellMatchedCount++;
                    if (cellMatchedCount == 5) return true;
                }
                else break;
            }
            cellMatchedCount = 0;
        }

        cellMatchedCount = 0;

        for (c = 0; c < 5; c++)
        {
            for (r = 0; r < 5; r++)
            {
                if (mArrayCellNumber[r, c].isMatching)
                {
                    cellMatchedCount++;
                    if (cellMatchedCount == 5) return true;
                }
                else break;
            }
            cellMatchedCount = 0;
        }

        cellMatchedCount = 0;
        r = 0;
        c = 0;

        // Main diagonal: c advances with r, visiting (0,0), (1,1) and on to (4,4).
        for (r = 0; r < 5; r++)
        {
            if (mArrayCellNumber[r, c].isMatching)
            {
                cellMatchedCount++;
                if (cellMatchedCount == 5) return true;
            }
            else break;
            c++;
        }

        cellMatchedCount = 0;
        r = 0;
        c = 4;

        // Anti-diagonal: c starts at 4 and falls as r rises, visiting (0,4), (1,3) and on to
        // (4,0).
        for (r = 0; r < 5; r++)
        {
            if (mArrayCellNumber[r, c].isMatching)
            {
                cellMatchedCount++;
                if (cellMatchedCount == 5) return true;
            }
            else break;
            c--;
        }

        cellMatchedCount = 0;

        // Returns true only when (0,0), (0,4), (4,0) and (4,4) are all matched.
        if (mArrayCellNumber[0, 0].isMatching)
        {
            cellMatchedCount++;
            if (mArrayCellNumber[0, 4].isMatching)
            {
                cellMatchedCount++;
                if (mArrayCellNumber[4, 0].isMatching)
                {
                    cellMatchedCount++;
                    if (mArrayCellNumber[4, 4].isMatching && cellMatchedCount == 3)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void InitUnMatchedlNumber()
    {
        mUnMatchedOwnCellNumber.Clear();
    }

    public void InitMatchedNumber()
    {
        mMatchedNumber.Clear();
    }

    /// <summary>
    /// Resets the three lists only; the grid cells and their isMatching flags are kept.
    /// </summary>
    public void ClearAllData()
    {
        mUnMatchedOwnCellNumber.Clear();
        mMatchedNumber.Clear();
        mRefreshMatchedCell.Clear();
    }

    public bool isMatchedData(string number)
    {
        if (mMatchedNumber.Contains(number))
            return true;
        else
            return false;
    }

    public void SetRefreshMatchedCell(ushort isMark)
    {
        mRefreshMatchedCell.Add(isMark);
    }

    public void InitRefreshMatchedCell()
    {
        mRefreshMatchedCell.Clear();
    }

    public ushort[] GetRefreshMatchedCell()
    {
        return mRefreshMatchedCell.ToArray();
    }

    public void OnClearData()
    {
        ClearAllData();
    }

    /// <summary>
    /// Redraws until the position is not the center, so each of the other 24 cells is equally
    /// likely.
    /// </summary>
    public CellProperties GetRandomCell()
    {
        int row = 0;
        int col = 0;

        while (true)
        {
            row = Random.Range(0, 5);
            col = Random.Range(0, 5);

            if (row == 2 && col == 2) continue;
            break;
        }

        return mArrayCellNumber[row, col];
    }
}
