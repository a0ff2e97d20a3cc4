/*
 * Finds paths on a grid of blocked-cell flags, where true means blocked. The caller sets the grid
 * and the endpoints with TheInit, calls findPath, and later calls DestroyTheEnd to release node
 * links and caches. findPath loads the current map's mini-map NPC positions from
 * Global.mInterClient and treats those cells as impassable. It then runs an A*-style search in
 * search2, which links Check nodes through Father back to the start, and returns the path reversed
 * into start-to-end order. When the exact target cannot be reached or sits on an NPC, it tries the
 * eight cells around the target and returns the first route it finds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public class ToolsAStar
{
	//--------------------------------------------------------------------------------------------------
	// 数学表示方法
	//--------------------------------------------------------------------------------------------------
	// 地图
    private bool[,] table;
	// 初始
    private Vector2 startPos;
	// 最终
    private Vector2 endPos;
	// 地图宽
    private int mapX;
	// 地图高
    private int mapY;

	// 已经寻到的地图
    private List<Check> openList = new List<Check>();
	// 闭串
    private List<Check> closeList = new List<Check>();
	// 寻路所有8个方向
    private int[,] dir = new int[,]{{1,1},{-1,1},{1,-1},{-1,-1},{1,0},{0,1},{-1,0},{0,-1}};
	// 直线花费
    private int rate = 8;
	// 对角线花费
    private int rate2 = 10;
	// 直线
    private int _straightCost = 10;
	// 斜线
    private int _diagCost = 14;
    // 地图矩阵加速

    private Dictionary<int, Check> maps = new Dictionary<int, Check>();
	// 将地图上所有NPC引入，大幅降低走未知点错误。
	private List<Vector2> NPCLocations = new List<Vector2>();


	//--------------------------------------------------------------------------------------------------
	// 初始化一个寻路
	//--------------------------------------------------------------------------------------------------
    public void TheInit(bool[,] t, int w, int h, Vector2 sp, Vector2 ep)
    {
        // The grid is kept by reference, not copied. search2 and findPath index it as [x, y]
        // within mapX by mapY, while searchPath indexes it as [y, x].
        table = t;
        startPos = sp;
        endPos = ep;
        mapX = w;
        mapY = h;
    }

	//--------------------------------------------------------------------------------------------------
	// 销毁寻路缓存
	//--------------------------------------------------------------------------------------------------
    public void DestroyTheEnd()
    {
        // Clears each node's Father link in the open list, the closed list and the ID map before
        // emptying them, then drops the grid and resets both endpoints to (0, 0).
        foreach (Check check in openList)
        {
            check.Father = null;
        }
        openList.Clear();
        if (closeList != null)
            foreach (Check check in closeList)
            {
                check.Father = null;
            }
        if (closeList != null)
            foreach (Check check in maps.Values)
            {
                check.Father = null;
            }
        closeList.Clear();

        table = null;
        startPos = new Vector2();
        endPos = new Vector2();
        maps.Clear();
    }

	//--------------------------------------------------------------------------------------------------
	// ======> 从小往上推导整个树排序
	//--------------------------------------------------------------------------------------------------
    private List<Vector2> getAllPath(Check node)
    {
        // Follows Father links from the goal back to the seed node, so the list runs goal-first: a
        // route (0,0), (1,1), (2,1) comes back as (2,1), (1,1), (0,0). findPath reverses it.
        List<Vector2> ret = new List<Vector2>();
        Check check = node;
        ret.Add(new Vector2(check.x, check.y));

        while (check.Father != null)
        {
            ret.Add(new Vector2(check.Father.x, check.Father.y));
            check = check.Father;
        }

        return ret;
    }

	//--------------------------------------------------------------------------------------------------
	// 寻路-返回一个逆向的结果，倒过来用
	//--------------------------------------------------------------------------------------------------
    public List<Vector2> findPath()
    {
        // Returns null before touching any list when TheInit has not supplied a grid.
        if (table == null)
        {
            return null;
        }

		// Seed node for the start cell; its Father is null, which is where path tracing stops.
		Check check = new Check();
        check.x = (int)startPos.x;
        check.y = (int)startPos.y;
        openList.Add(check);

        closeList.Clear();
		
		// NPC positions are reloaded from the current mini map on every call, and search2 refuses
		// to step onto any of them.
		NPCLocations.Clear();
		foreach (InterMapMiniNpc npc in Global.mInterClient.mMap.mMiniNpc)
		{
            NPCLocations.Add(new Vector2(npc.mX, npc.mY));
		}

		// Because search2 never enters an NPC cell, a target on one cannot be reached directly. In
		// that case the direct search is skipped and only the neighbour fallback runs.
		bool targetIsNPCPos = false;
		for (int i = 0; i < NPCLocations.Count; ++i)
		{
			int npcX = (int)NPCLocations[i].x;
			int npcY = (int)NPCLocations[i].y;

			if ((int)endPos.x == npcX && (int)endPos.y == npcY)
			{
				targetIsNPCPos = true;
				break;
			}
		}

        List<Vector2> answer = null;
		
		if (!targetIsNPCPos)
			answer = search2(startPos, endPos);
		
        if (answer != null)
        {
            answer.Reverse();
        }
        else
        {
            // Fallback: tries the eight cells around the target, with the x offset as the outer
            // loop and the y offset as the inner loop, and keeps the first route found. For target
            // (10, 10) the order starts (9, 9), (9, 10), (9, 11), (10, 9).
            bool found = false;
            for (int i = -1; i <= 1; i++)
			{
				for (int j = -1; j <= 1; j++)
				{
					if (i == 0 && j == 0)
						continue;
					//目标方向越出地图范围
					if ((int)endPos.x + i < 0 || (int)endPos.x + i >= DisplayMap.mLogicWidth || (int)endPos.y + j < 0 || (int)endPos.y + j >= DisplayMap.mLogicHeight)
						continue;

					bool targetIsNPCPos2 = false;
					for (int k = 0; k < NPCLocations.Count; ++k)
					{
						int npcX = (int)NPCLocations[k].x;
						int npcY = (int)NPCLocations[k].y;

						if ((int)endPos.x + i == npcX && (int)endPos.y + j == npcY)
						{
							targetIsNPCPos2 = true;
							break;
						}
					}


					// Neighbours are also checked against the grid's own dimensions, which can
					// differ from DisplayMap's logical size.
					if ((int)endPos.x + i < table.GetLength(0) && (int)endPos.y + j < table.GetLength(1))
					{
						// A blocked or NPC-occupied neighbour is never used as a substitute
						// target.
						if (table[(int)endPos.x + i, (int)endPos.y + j] || targetIsNPCPos2)
						{
							continue;
						}
						else
						{
							Vector2 check_node = new Vector2(endPos.x + i, endPos.y + j);
						    // search2 pops nodes from the open list, so the same start node is
						    // pushed again before each retry.
						    check.x = (int)startPos.x;
						    check.y = (int)startPos.y;
						    openList.Add(check);

						    closeList.Clear();

                            // 寻路算法
                            answer = search2(startPos, check_node);
							if (answer != null)
							{
								answer.Reverse();
								found = true;
								break;
							}
						}

					}
					else
					{
						continue;
					}

				}
				if (found)
					break;
			}


        }
		

        // null when neither the target nor any usable neighbour could be reached; otherwise the
        // route runs start-first.
        return answer;
    }

	//--------------------------------------------------------------------------------------------------
	// 合成一个寻路
	//--------------------------------------------------------------------------------------------------
    private List<Vector2> buildRec(int a)
    {
        // Same back-tracing as getAllPath, but starting from the open-list entry at index a; only
        // searchPath calls it.
        List<Vector2> l = new List<Vector2>();

        Check check = openList[a];
        l.Add(new Vector2(check.x, check.y));

        while (check.Father != null)
        {
            l.Add(new Vector2(check.Father.x, check.Father.y));
            check = check.Father;
        }

        return l;
    }

	//--------------------------------------------------------------------------------------------------
	// x * y 组合成一个寻路ID
	//--------------------------------------------------------------------------------------------------
    private int makeID(int x, int y, int limit)
    {
        // Row-major cell key with a row width of limit. search2 passes 4000, so (5, 2) becomes
        // 8005, and keys stay distinct while x is below 4000.
        return x + y * limit;
    }

	//--------------------------------------------------------------------------------------------------
	// 优先得到最小
	//--------------------------------------------------------------------------------------------------
    private Check getMiniNode()
    {
        // Linear scan for the lowest F, keeping the earliest index on ties. The winner is removed
        // by moving the last entry into its slot and dropping the tail, which changes the list
        // order. An empty list throws on arr[0], so callers check Count first.
        int i = 1;
        List<Check> arr = openList;
        int len = arr.Count;
        int min_index = i - 1;
        int min = arr[0].F;
        Check temp = null;
        for (i = 1; i < len; i++)
        {
            temp = arr[i];
            if (temp.F < min)
            {
                min = temp.F;
                min_index = i;
            }
        }
        temp = arr[min_index];
        arr[min_index] = arr[len - 1];
        arr.RemoveAt(arr.Count - 1);
        return temp;
    }
	//--------------------------------------------------------------------------------------------------
	// 处理寻路
	//--------------------------------------------------------------------------------------------------
	private List<Vector2> search2(Vector2 startPos, Vector2 endPos)
	{
		// 集中工作
		if (startPos.x < 0 || startPos.x >= mapX || startPos.y < 0 || startPos.y >= mapY)
			return null;
		// Either endpoint outside the mapX by mapY grid ends the search with null before the open
		// list is touched.
		if (endPos.x < 0 || endPos.x >= mapX || endPos.y < 0 || endPos.y >= mapY)
			return null;
		
		// 寻路缓存池放决策点
		Check curChecker = null;
		// 地图上限
		int limit = 4000;
		// maps indexes every node generated in this search by its makeID key. It is reset here,
		// while the caller is responsible for openList and closeList.
		maps.Clear();
		// 目标id
		int endID = makeID((int)endPos.x, (int)endPos.y, limit);
		Check tempChecker = null;
		// warnning counts expanded nodes; passing 10000 only sets abnormal and does not end the
		// loop.
		int warnning = 0;
		bool abnormal = false;
		while (openList.Count > 0)
		{
			curChecker = getMiniNode();
			++warnning;
			if (warnning > 10000 && !abnormal)
			{
                abnormal = true;
			}
			// 不是目标位置
			if (curChecker.id != endID)
			{
				// 继续八个方向尝试
				for (int i = 0; i < dir.GetLength(0); i++)
				{
					// Neighbour offsets come from dir: the four diagonals first, then the four
					// straight steps.
					int tempX = curChecker.x + dir[i, 0];
					int tempY = curChecker.y + dir[i, 1];
					// 越界处理
					if (tempX < 0 || tempX >= mapX || tempY < 0 || tempY >= mapY)
						continue;

					
					// Cells holding an NPC are skipped outright, even when they are the target.
					bool targetIsNPCPos = false;
					for (int j = 0; j < NPCLocations.Count; ++j)
					{
						int npcX = (int)NPCLocations[j].x;
						int npcY = (int)NPCLocations[j].y;

						if (tempX == npcX && tempY == npcY)
						{
							targetIsNPCPos = true;
							break;
						}
					}

					if (targetIsNPCPos)
						continue;

					// 不能通过的地方
					if (table != null && table[tempX, tempY])
					{
						// Blocked cells are skipped unless they are the target itself, so a route
						// may end on a blocked target cell.
						if (tempX != endPos.x || tempY != endPos.y)
							continue;
					}
					// 计算这个位置的ID
					int tempID = makeID(tempX, tempY, limit);
					// 如果这个ID未被搜索过
					if (!maps.ContainsKey(tempID))
					{
						// Every step, straight or diagonal, adds rate (8) to G. H is an octile
						// distance with a straight cost of 10 and a diagonal cost of 14.
						int g,h,f;
						
						
						// 新节点的实际代价
						g = curChecker.G + rate;
						// 新节点的预估代价
						int x = Mathf.Abs(tempX - (int)endPos.x);
					    int y = Mathf.Abs(tempY - (int)endPos.y);
					    int xy = Mathf.Min(x, y);
					    int sum = x + y;
					
					    // Example: from (3, 7) to target (0, 0), x = 3, y = 7, xy = 3 and sum =
					    // 10, so h = 14*3 + 10*(10 - 6) = 82.
					    h = _diagCost*xy + _straightCost*(sum - 2*xy);
						// 新节点的总代价
						f = g + h;
                        // Each cell is generated once per search: it enters maps here, and later
                        // visits only update it.
                        tempChecker = setBox(tempX, tempY, g, h, f, curChecker);
						tempChecker.id = tempID;
                        openList.Add(tempChecker);
                        maps.Add(tempID, tempChecker);
					} 
					else
					{
						//如果搜索过
						tempChecker = maps[tempID];
						// A cheaper route to an already generated node reparents it and recomputes
						// F from its stored H. The node keeps its place in openList, since
						// getMiniNode rescans the list anyway.
						int v = curChecker.G + rate;
						if (v < tempChecker.G)
						{
							tempChecker.Father = curChecker;
							tempChecker.G = v;
							tempChecker.F = v + tempChecker.H;
						}
					}
				}
				// 没用的路径放close里面
				closeList.Add(curChecker);
			}
			else
			{
				// Reaching the target ID returns the goal-first chain for findPath to reverse.
				return getAllPath(curChecker);
			}
		}
		// 寻路失败
		return null;
	}

	//--------------------------------------------------------------------------------------------------
	// 寻路
	//--------------------------------------------------------------------------------------------------
    private object searchPath(Vector2 startPos, Vector2 endPos)
    {
        // Negative endpoints return null at once. The search temporarily marks the start and end
        // cells passable and restores their saved flags on each of its three exits.
        if (startPos.x < 0 || startPos.y < 0 || endPos.x < 0 || endPos.y < 0)
        {
            return null;
        }

        bool start = table[(int)startPos.y, (int)startPos.x];
        bool end = table[(int)endPos.y, (int)endPos.x];

        table[(int)startPos.y, (int)startPos.x] = false;
        table[(int)endPos.y, (int)endPos.x] = false;

        while (openList.Count > 0)
        {
            Check mincheck = openList[0];
            int delIndex = 0;
            for (int i = 0; i < openList.Count; i++)
            {
                if (openList[i].F < mincheck.F)
                {
                    mincheck = openList[i];
                    delIndex = i;
                }
                //寻路系数终点
                if (openList[i].x == endPos.x && openList[i].y == endPos.y)
                {
                    // The target check runs inside the minimum scan, so the first open entry
                    // sitting on the target is returned, whatever its F.
                    table[(int)startPos.y, (int)startPos.x] = start;
                    table[(int)endPos.y, (int)endPos.x] = end;
                    return buildRec(i);
                }

            }
            closeList.Add(mincheck);
            // Once more than 500 nodes are closed, the search stops and returns the route to the
            // node just expanded.
            if (closeList.Count > 500)
            {
                table[(int)startPos.y, (int)startPos.x] = start;
                table[(int)endPos.y, (int)endPos.x] = end;
                return buildRec(delIndex);
            }

            openList.RemoveAt(delIndex);

            for (int i = 0; i < dir.GetLength(0); i++)
            {


                int tempX = mincheck.x + dir[i, 0];
                int tempY = mincheck.y + dir[i, 1];
                bool hasChecked = false;
                if (tempX < 0 || tempX >= mapX || tempY < 0 || tempY >= mapY)
                {
                    continue;
                }
                for (int j = 0; j < closeList.Count; j++)
                {
                    if (tempX == closeList[j].x && tempY == closeList[j].y)
                    {
                        hasChecked = true;
                    }
                }


                if (table[tempY, tempX] == false && hasChecked == false)
                {
                    int costG;
                    // Diagonal steps add rate2 (10) and straight steps add rate (8). H is the
                    // Manhattan distance times 8: 3 across and 4 down gives 56.
                    if (Mathf.Abs(dir[i, 0]) == 1 && Mathf.Abs(dir[i, 1]) == 1)
                    {
                        costG = mincheck.G + rate2;
                    }
                    else
                    {
                        costG = mincheck.G + rate;
                    }
                    int costH = (Mathf.Abs((int)endPos.x - tempX) + Mathf.Abs((int)endPos.y - tempY)) * rate;
                    int costF = costG + costH;
                    Check newCheck = setBox(tempX, tempY, costG, costH, costF, mincheck);

                    bool hasInOpenList = false;
                    int index = 0;
                    for (int j = 0; j < openList.Count; j++)
                    {
                        if (openList[j].x == newCheck.x && openList[j].y == newCheck.y)
                        {
                            hasInOpenList = true;
                            index = j;
                        }
                    }
                    if (hasInOpenList == false)
                    {
                        openList.Add(newCheck);

                    }

                    if (hasInOpenList == true)
                    {


                        if (openList[index].G < mincheck.G)
                        {

                            {
                                openList[index].G = mincheck.G + rate;
                                openList[index].H = rate * ((Mathf.Abs((int)endPos.x - tempX) + Mathf.Abs((int)endPos.y - tempY)));
                                openList[index].F = openList[index].G + openList[index].H;
                                openList[index].Father = mincheck;
                            }
                        }
                    }

                }
            }





        }

        // Open list exhausted: the endpoints' flags are restored and no route is returned.
        table[(int)startPos.y, (int)startPos.x] = start;
        table[(int)endPos.y, (int)endPos.x] = end;
        return null;
    }


	//--------------------------------------------------------------------------------------------------
	// 设置一个最佳路径
	//--------------------------------------------------------------------------------------------------
    private Check setBox(int x, int y, int g, int h, int f, Check father)
    {
        // Builds a node with its costs and parent; id is left at 0 for search2 to assign.
        Check check = new Check();
        check.x = x;
        check.y = y;
        check.G = g;
        check.H = h;
        check.F = f;
        check.Father = father;
        return check;
    }


}

/// <summary>
/// Search node: G is the accumulated cost from the start, H the estimate to the target and F their
/// sum. Father is the previous node on the route, and id is the makeID key set by search2.
/// </summary>
public class Check
{
    public int G;
    public int H;
    public int F;
    public Check Father;
    public int x;
    public int y;
    public int id;
}
