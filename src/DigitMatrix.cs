/*
 * Stores an integer grid and recolours connected regions of cells that hold oldValue so they hold
 * newValue, in three pairs of recursive and stack-based methods: 8-neighbour fills, 4-neighbour
 * fills and row-scan fills. All of them read and write Data in place, so a cell counts as visited
 * once it holds newValue. The recursive 8-neighbour fill reports each cell to the shared back
 * delegate before writing it, and it halts everywhere once that delegate returns true, leaving
 * isPause set. The stack-based 8-neighbour fill reports to a delegate passed in by the caller
 * instead. ToString prints the grid row by row.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class DigitMatrix
{
    public int RowCount { get; private set; }
    public int ColumnCount { get; private set; }
    public int[,] Data { get; private set; }
    
    /// <summary>
    /// Data starts with every cell at 0, so a fill with oldValue 0 covers the whole connected grid
    /// until values are written through Data.
    /// </summary>
    public DigitMatrix(int rowCount, int columnCount)
    {
        back = onDefDigitMatrixSetBack;
        RowCount = rowCount;
        ColumnCount = columnCount;
        Data = new int[RowCount, ColumnCount];
        
    }

   
    /// <summary>
    /// Default callback for back: it always returns false, so FloodFill8 never pauses unless
    /// another delegate is assigned.
    /// </summary>
    private Boolean onDefDigitMatrixSetBack(int x,int y,int c) { return false; }
    public DigitMatrixSetBack back =null ;
    /// <summary>
    /// FloodFill8 sets this from the back result and never clears it, so while it is true every
    /// FloodFill8 call returns at once; a caller must reset it before filling again.
    /// </summary>
    public Boolean isPause = false;

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int r = 0; r < RowCount; r++)
        {
            // Cells of a row are joined with no separator, so values of more than one digit run
            // together: a row of 1, 0, 12 prints as 1012.
            string line = "";
            for (int c = 0; c < ColumnCount; c++)
            {
                line += Data[r, c];
            }
            sb.AppendLine(line);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 8连通区域染色，只递归实现。
    /// </summary>
    /// <param name="r">开始搜索的行坐标</param>
    /// <param name="c">开始搜索的列坐标</param>
    public void FloodFill8(int r, int c, int newValue, int oldValue)
    {
        // Returning here while isPause is set unwinds every pending recursive call, because each
        // caller also checks isPause before visiting its next neighbour.
        if (isPause) return;
        // 1.边界条件
        if (r >= 0 && r < RowCount &&
            c >= 0 && c < ColumnCount &&

            Data[r, c] == oldValue && Data[r, c] != newValue)
        {
            // 2.逻辑处理
            // 2.1前处理
            isPause =back.Invoke(r, c, newValue);
            // The callback sees the cell before it is written, so a true result leaves this cell
            // and every unvisited one at oldValue.
            if (isPause) return;
            // 2.2递归调用，解决子问题
            Data[r, c] = newValue;
         
            // Neighbours are visited down, up, right, left, then the four diagonals; each step
            // adds a call frame, so a large region can overflow the call stack.
            FloodFill8(r + 1, c, newValue, oldValue);
            if(!isPause)
                FloodFill8(r - 1, c, newValue, oldValue);
            if (!isPause)
                FloodFill8(r, c + 1, newValue, oldValue);
            if (!isPause)
                FloodFill8(r, c - 1, newValue, oldValue);
            if (!isPause)
                FloodFill8(r + 1, c + 1, newValue, oldValue);
            if (!isPause)
                FloodFill8(r - 1, c - 1, newValue, oldValue);
            if (!isPause)
                FloodFill8(r - 1, c + 1, newValue, oldValue);
            if (!isPause)
                FloodFill8(r + 1, c - 1, newValue, oldValue);
           
        }
    }

    /// <summary>
    /// 8连通区域染色，递归转栈实现，工程化推荐使用的方法。
    /// </summary>
    /// <param name="r">开始搜索的行坐标</param>
    /// <param name="c">开始搜索的列坐标</param>
    public void FloodFill8WithStack(int r, int c, int newValue, int oldValue,DigitMatrixSetBack backStack)
    {
      
        // Row and column stacks are always pushed and popped together, so their counts stay equal
        // and stackRow.Count alone decides when to stop.
        Stack<int> stackRow = new Stack<int>();
        Stack<int> stackColumn = new Stack<int>();
        stackRow.Push(r);
        stackColumn.Push(c);

        
        while (true)
        {
            if (stackRow.Count <= 0)
            {
                return;
            }
            r = stackRow.Pop();
            c = stackColumn.Pop();
            // The seed is not written before the loop, so its first pop fills it (if it holds
            // oldValue), reports it and pushes it again; when it is popped a second time it
            // already holds newValue and its neighbours no longer match.
            tryFillCell(r, c, ref stackRow, ref stackColumn, oldValue, newValue, backStack);

            // Each matching neighbour is written and reported before it is pushed, so the match
            // test fails for it afterwards and a cell enters the stack at most once.
            tryFillCell(r+1, c, ref stackRow, ref stackColumn, oldValue, newValue, backStack);
            tryFillCell(r-1, c, ref stackRow, ref stackColumn, oldValue, newValue, backStack);
            tryFillCell(r, c+1, ref stackRow, ref stackColumn, oldValue, newValue, backStack);
            tryFillCell(r, c-1, ref stackRow, ref stackColumn, oldValue, newValue, backStack);

            tryFillCell(r+1, c+1, ref stackRow, ref stackColumn, oldValue, newValue, backStack);
            tryFillCell(r-1, c-1, ref stackRow, ref stackColumn, oldValue, newValue, backStack);
            tryFillCell(r-1, c+1, ref stackRow, ref stackColumn, oldValue, newValue, backStack);
            tryFillCell(r+1, c-1, ref stackRow, ref stackColumn, oldValue, newValue, backStack);

          
        }
    }
    /// <summary>
    /// Used by the 8-neighbour stack fill: same test and write as the six-argument version, plus a
    /// report to backStack after the push; the delegate's return value is not read, so it cannot
    /// stop this fill.
    /// </summary>
    private Boolean tryFillCell(int r1, int c1,ref Stack<int> stackRow, ref Stack<int> stackColumn,int oldValue,int newValue, DigitMatrixSetBack backStack)
    {

            if (r1 >= 0 && r1 < RowCount &&
                c1 >= 0 && c1 < ColumnCount &&
                Data[r1, c1] == oldValue && Data[r1, c1] != newValue)
            {
                      Data[r1, c1] = newValue;
                        stackRow.Push(r1);
                        stackColumn.Push(c1);
                        backStack.Invoke(r1, c1, newValue);
                return true;
            }
            else return false;
        
    }
    /// <summary>
    /// 四连通区域染色，只递归实现。
    /// </summary>
    /// <param name="r">开始搜索的行坐标</param>
    /// <param name="c">开始搜索的列坐标</param>
    public void FloodFill4(int r, int c, int newValue, int oldValue)
    {
        // 1.边界条件
        if (r >= 0 && r < RowCount &&
            c >= 0 && c < ColumnCount &&
            Data[r, c] == oldValue && Data[r, c] != newValue)
        {
            // 2.逻辑处理
            // 2.1前处理
            Data[r, c] = newValue;
            // 2.2递归调用，解决子问题
            FloodFill4(r + 1, c, newValue, oldValue);
            // Only the four side neighbours are followed, so cells that touch only at a corner are
            // separate regions: a diagonal line of oldValue cells fills only the seed cell.
            FloodFill4(r - 1, c, newValue, oldValue);
            FloodFill4(r, c + 1, newValue, oldValue);
            FloodFill4(r, c - 1, newValue, oldValue);
        }
    }

    /// <summary>
    /// 四连通区域染色，递归转栈实现，工程化推荐使用的方法。
    /// </summary>
    /// <param name="r">开始搜索的行坐标</param>
    /// <param name="c">开始搜索的列坐标</param>
    public void FloodFill4WithStack(int r, int c, int newValue, int oldValue)
    {
        // 创建记录行坐标的栈
        Stack<int> stackRow = new Stack<int>();
        // 创建记录列坐标的栈
        Stack<int> stackColumn = new Stack<int>();
        // 把初始搜索的行、列坐标入栈
        stackRow.Push(r);
        stackColumn.Push(c);

        // 循环处理各个坐标，直到栈空
        while (true)
        {
            if (stackRow.Count <= 0)
            {
                return;
            }

            r = stackRow.Pop();
            c = stackColumn.Pop();
            // Same seed handling as FloodFill8WithStack: the seed is written on its first pop and
            // pushed again.
            tryFillCell(r, c, ref stackRow, ref stackColumn, oldValue, newValue);

            tryFillCell(r + 1, c, ref stackRow, ref stackColumn, oldValue, newValue);
            tryFillCell(r - 1, c, ref stackRow, ref stackColumn, oldValue, newValue);
            tryFillCell(r, c + 1, ref stackRow, ref stackColumn, oldValue, newValue);
            tryFillCell(r, c - 1, ref stackRow, ref stackColumn, oldValue, newValue);

        }
    }
    /// <summary>
    /// Returns true when the cell was filled and pushed; the callers in this class do not read the
    /// result.
    /// </summary>
    private Boolean tryFillCell(int r1, int c1, ref Stack<int> stackRow, ref Stack<int> stackColumn, int oldValue, int newValue)
    {
        // 边界条件
        if (r1 >= 0 && r1 < RowCount &&
            c1 >= 0 && c1 < ColumnCount &&
            Data[r1, c1] == oldValue && Data[r1, c1] != newValue)
        {
            // 逻辑处理
            // 前处理
            Data[r1, c1] = newValue;
            // 保存下一轮循环需要处理的行、列坐标到栈中
            stackRow.Push(r1);
            stackColumn.Push(c1);
            return true;
        }
        else return false;

    }


    /// <summary>
    /// 直线式扫描填充算法
    /// </summary>
    public void FloodFillScanRowColumn(int r, int c, int newValue, int oldValue)
    {
        if (oldValue == newValue) return;//填充色和原始色相同直接返回
        // r and c are indexed without a bounds check, so the seed must lie inside the grid or an
        // IndexOutOfRangeException is thrown.
        if (Data[r, c] != oldValue) return;//点（i,j)不需要进行处理

        //向右扫描直到遇到边界或者填充色
        int x = c;
        while (x < ColumnCount && Data[r, x] == oldValue)
        {
            Data[r, x] = newValue;//填充该点
            ++x;
        }
        // right is one past the last cell filled to the right and left, set below, is one before
        // the last cell filled to the left, so the run is left+1 through right-1. Example: row
        // 5,0,0,0,5 seeded at c=2 with oldValue 0 gives right=4 and left=0.
        int right = x;
        //向左扫描直到遇到边界或者填充色
        x = c - 1;
        while (x >= 0 && Data[r, x] == oldValue)
        {
            Data[r, x] = newValue;//填充该点
            --x;
        }
        int left = x;

        //向右遍历像素获得在上一行的分割线
        x = c;//重置x值
        // Each cell of the run just filled, between left and right, is checked against the row
        // above. Recursing fills that neighbour's whole run, so later cells of it no longer match.
        while (x < right)
        {
            //查看下方是否存在与原色相同的像素点
            if (r > 0 && Data[r - 1, x] == oldValue)
            {
                FloodFillScanRowColumn(r - 1, x, newValue, oldValue);//如果存在则执行递归行扫描
            }
            ++x;
        }

        //向左遍历像素获得在上一行的分割线
        x = c - 1;//重置x值
        // Together with the pass above, this covers the whole run: from c up to right-1, then from
        // c-1 down to left+1.
        while (x > left)
        {
            //查看下方是否存在与原色相同的象素点
            if (r > 0 && Data[r - 1, x] == oldValue)
            {
                FloodFillScanRowColumn(r - 1, x, newValue, oldValue);//如果存在则执行递归行扫描
            }
            --x;
        }

        //向右遍历像素获得在上一行的分割线
        x = c;//重置x值
        // The same two passes against the row below; r < RowCount-1 keeps r+1 inside the grid.
        while (x < right)
        {
            //查看下方是否存在与原色相同的象素点
            if (r < RowCount-1 && Data[r + 1, x] == oldValue)
            {
                FloodFillScanRowColumn(r + 1, x, newValue, oldValue);//如果存在则执行递归行扫描
            }
            ++x;
        }

        //向左遍历像素获得在上一行的分割线
        x = c - 1;//重置x值

        while (x > left)
        {
            //查看下方是否存在与原色相同的象素点
            if (r < RowCount - 1&& Data[r + 1, x] == oldValue)
            {
                FloodFillScanRowColumn(r + 1, x, newValue, oldValue);//如果存在则执行递归行扫描
            }
            --x;
        }
    }
    /// <summary>
    /// 直线式扫描填充算法
    /// </summary>
    public void FloodFillScanRowColumnWithStack(int r, int c, int newValue, int oldValue)
    {
        if (oldValue == newValue)//填充色和原始色相同直接返回
        {
            Console.WriteLine("区域已经填充，不需要处理。");
            return;
        }

        Stack<int> stackRow = new Stack<int>();
        Stack<int> stackColumn = new Stack<int>();

        try
        {
            stackRow.Push(r);
            stackColumn.Push(c);

            //循环处理各个点的‘行’，直到‘种子队列’为空
            while (true)
            {
                // A row of -1 ends the loop; seeds pushed inside the loop always have in-range
                // rows, so only an empty stack yields -1.
                r = stackRow.Count > 0 ? stackRow.Pop() : -1;
                if (r == -1) return;
                c = stackColumn.Count > 0 ? stackColumn.Pop() : -1;
                // A seed that doesn't hold oldValue starts no run.
                if (Data[r, c] != oldValue) continue;

                // Scanning left stops one cell before the run, and the increment below moves xLeft
                // onto the run's first cell.
                int xLeft = c;//保存当前行向左填充的最远范围

                //向左扫描，获得种子点所在行的最左点
                while (xLeft >= 0 && Data[r, xLeft] == oldValue)
                    xLeft--;


                // The flags push one seed per contiguous stretch of oldValue cells above and below
                // the run: a seed at the first matching cell, and the flag clears at the next
                // non-matching one. Example: above a four-cell run holding old, old, 5, old, seeds
                // go to the first and fourth columns only.
                bool upFindFlag = false, downFindFlag = false;
                //向右扫描整个“行”
                ++xLeft;
                while (xLeft < ColumnCount && Data[r, xLeft] == oldValue)
                {
                    Data[r, xLeft] = newValue;//填充该点

                    //分割线向上偏移一个位置
                    if (!upFindFlag && r > 0 && Data[r - 1, xLeft] == oldValue)
                    {
                        // Another run may fill this stretch before the seed is popped; the test at
                        // the top of the loop then skips it.
                        stackRow.Push(r - 1);
                        stackColumn.Push(xLeft);
                        upFindFlag = true;
                    }
                    else if (upFindFlag && r > 0 && Data[r - 1, xLeft] != oldValue)
                    {
                        upFindFlag = false;
                    }
                    //分割线向下偏移一个位置
                    if (!downFindFlag && r < RowCount - 1 && Data[r + 1, xLeft] == oldValue)
                    {

                        stackRow.Push(r + 1);
                        stackColumn.Push(xLeft);
                        downFindFlag = true;
                    }
                    else if (downFindFlag && r < RowCount - 1 && Data[r + 1, xLeft] != oldValue)
                    {
                        downFindFlag = false;
                    }
                    ++xLeft;
                }
            }
        }
        catch (Exception ex)
        {
            // An exception ends the fill with the cells written so far left in place, and prints
            // the last popped row and column with the message.
            Console.WriteLine(string.Format("{0}行,{1}列;{2}", r, c, ex.Message));
        }
    }
}
