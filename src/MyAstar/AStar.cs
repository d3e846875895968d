/*
 * Finds a route between two tiles of a grid map by breadth-first flooding in eight directions,
 * then converts the route to map pixel coordinates. init sizes the step grid and the queue for a
 * rows-by-cols map and must run before any search. setCrossData supplies the row-major tile types,
 * where WALK_TYPE_BLOCK marks a wall. searchPath records each reached tile's move count in
 * m_searchStep, and on reaching the end tile, findPath walks those counts back into m_outPath.
 * getPathList then reverses and rescales that list in place. Each search clears and reuses the
 * same fields, so a path must be read before the next search.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MyAstar
{
  class AStar
  {
      //八个方向
      private const int MAP_WALK_DOWN_RIGHT = 1;
      /// <summary>
      /// Direction codes used only as switch keys in isObliqueBlock, to pick which corner of a
      /// diagonal move to test.
      /// </summary>
      private const int MAP_WALK_UP_RIGHT = 3;
      private const int MAP_WALK_UP_LEFT = 5;
      private const int MAP_WALK_DOWN_LEFT = 7;

      //阻挡类型
      private const int WALK_TYPE_BLOCK = 3;

      private AStarNode m_startNode;
      private AStarNode m_endNode;

      /// <summary>
      /// Filled by findPath from the tile before the end back to the start; getPathList reorders
      /// and rescales it in place.
      /// </summary>
      private List<point> m_outPath = new List<point>();

      public int m_mapRows;    //地图行数
      public int m_mapCols;    //地图列数
      /// <summary>
      /// Cell count rows * cols; it sizes the queue arrays and caps how many tiles one search may
      /// enqueue.
      /// </summary>
      private int m_mapSize;    //地图大小
      /// <summary>
      /// Flips y between map pixels and tile rows: tile row = (m_mapHeight - pixelY) / m_tileH, so
      /// pixel y grows upward while tile rows grow downward.
      /// </summary>
      public int m_mapHeight = 6144;   //地图高度
      public int m_tileW = 24;   //地图块宽度
      public int m_tileH = 24;   //地图块高度

      /// <summary>
      /// Indexed [row, col]; -1 means not yet reached, otherwise the number of moves from the start
      /// tile.
      /// </summary>
      private int[,] m_searchStep;
      /// <summary>
      /// The parallel X and Y arrays form a FIFO queue: m_tail is the next entry to expand and
      /// m_head the next free slot, so the entries between them are waiting.
      /// </summary>
      private int[] m_nextSearchPosX;
      private int[] m_nextSearchPosY;
      private int m_head;
      private int m_tail;
      /// <summary>
      /// Tile types in row-major order at index y * m_mapCols + x; an empty list means no tile is
      /// blocked.
      /// </summary>
      private List<int> m_crossData = new List<int>();

      public AStar()
      {
          m_head = 0;
          m_tail = 0;
      }

      private static AStar s_Instance = null;
      /// <summary>
      /// Creates the shared instance lazily but does not call init, so callers must call init
      /// before the first search.
      /// </summary>
      public static AStar GetInstance()
      {
          if (s_Instance == null)
          {
              s_Instance = new AStar();
          }

          return s_Instance;

      }

      /// <summary>
      /// Allocates the step grid filled with -1 and queue arrays of rows * cols entries; for
      /// example, a 256 by 256 map gives 65536 queue slots.
      /// </summary>
      public void init(int rows, int cols)
      {
          m_mapRows = rows;
          m_mapCols = cols;
          m_mapSize = rows * cols;

          m_searchStep = new int[rows, cols];

          for (int i = 0; i < rows; i++)
          {
              for (int j = 0; j < cols; j++)
              {
                  m_searchStep[i, j] = -1;
              }
          }

          m_nextSearchPosX = new int[m_mapSize];
          m_nextSearchPosY = new int[m_mapSize];
      }

      /// <summary>
      /// Keeps the caller's list itself rather than a copy, so later changes to that list affect
      /// blocking checks.
      /// </summary>
      public void setCrossData(List<int> crossData)
      {
          m_crossData = crossData;
      }

      //清上次的搜路路径
      private void clearnSearchList()
      {
          // Runs at the start of every search and resets the path, every step cell and both queue
          // indexes, costing one pass over the whole grid.
          m_outPath.Clear();
          for (int i = 0; i < m_mapRows; i++)
          {
              for (int j = 0; j < m_mapCols; j++)
              {
                  m_searchStep[i, j] = -1;
              }
          }

          m_head = 0;
          m_tail = 0;
      }

      /// <summary>
      /// Returns -2 when either tile lies outside the grid, -1 when the end tile is blocked, 0 when
      /// the start tile is blocked, and 1 when the search may go on. The end is checked before the
      /// start, so with both blocked the result is -1.
      /// </summary>
      private int checkSearch()
      {
          if ((m_startNode.pt.x < 0) || (m_startNode.pt.x >= m_mapCols) || (m_startNode.pt.y < 0) || (m_startNode.pt.y >= m_mapRows) ||
              (m_endNode.pt.x < 0) || (m_endNode.pt.x >= m_mapCols) || (m_endNode.pt.y < 0) || (m_endNode.pt.y >= m_mapRows))
          {
              Debug.LogWarning("warning out of range");
              return -2;
          }
          if (isBlock(m_endNode))
          {
              Debug.LogWarning("end node is block");
              return -1;
          }
          if (isBlock(m_startNode))
          {
              Debug.LogWarning("start node is block");
              return 0;
          }
          return 1;
      }

      /// <summary>
      /// 判断当前地图坐标是否是障碍点
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      private bool isBlock(AStarNode node)
      {
          return isBlock(node.pt.x, node.pt.y);
      }

      /// <summary>
      /// Converts a map pixel position to a tile before testing it. For example, with 24-pixel
      /// tiles and m_mapHeight 6144, pixel (50, 6000) maps to column 2, row 6.
      /// </summary>
      private bool isBlock(point mapPoint)
      {
          int x = mapPoint.x / m_tileW;
          int y = (m_mapHeight - mapPoint.y) / m_tileH;
          return isBlock(x, y);
      }


      /// <summary>
      /// Only a tile whose entry equals WALK_TYPE_BLOCK is blocked; an empty list or an index
      /// outside the list counts as open.
      /// </summary>
      private bool isBlock(int x, int y)
      {
          if (m_crossData.Count == 0)
              return false;
          int index = y * m_mapCols + x;
          if (index >= m_crossData.Count || index < 0)
          {
              return false;
          }
          if (m_crossData[index] == WALK_TYPE_BLOCK)
          {
              return true;
          }
          return false;
      }

      private void setStartNode(int x, int y)
      {
          m_startNode = new AStarNode();
          m_startNode.pt = new point(x,y);
      }

      private void setEndNode(int x, int y)
      {
          m_endNode = new AStarNode();
          m_endNode.pt = new point(x, y);
      }

      /// <summary>
      /// Takes tile column and row indexes, not pixels, for both ends. It returns checkSearch's
      /// code, or 1 once a search has run, after which getPathList yields the route.
      /// </summary>
      public int searchPath(int startX, int startY, int endX, int endY)
      {
          setStartNode(startX, startY);
          setEndNode(endX, endY);
          return searchPathBStar();
      }

      /// <summary>
      /// Each dequeued tile gives its unvisited open neighbours its own step plus one, so
      /// m_searchStep holds the fewest moves to each tile, with a diagonal costing the same as a
      /// straight move. It returns 1 whether or not the end was reached, and an empty path then
      /// means no route. The same happens when start equals end, since the start is marked before
      /// any neighbour is tested.
      /// </summary>
      private int searchPathBStar()
      {
          clearnSearchList();

          int result = checkSearch();
          if (result != 1)
          {
              return result;
          }

          int x = 0;
          int y = 0;
          int step = 0;

          int start_x = m_startNode.pt.x;
          int start_y = m_startNode.pt.y;
          int end_x = m_endNode.pt.x;
          int end_y = m_endNode.pt.y;
          // Seeding the start at step 0 also marks it as reached, so it is never enqueued again.
          m_searchStep[start_y, start_x] = step;
          m_nextSearchPosX[m_head] = start_x;
          m_nextSearchPosY[m_head++] = start_y;
          
          while (m_head > m_tail)
          {
              // Each tile is enqueued at most once, so the queue needs no more than m_mapSize
              // slots; these guards stop the search instead of overrunning the arrays.
              if (m_tail >= m_mapSize)
              {
                  break;
              }
              x = m_nextSearchPosX[m_tail];
              y = m_nextSearchPosY[m_tail++];
              // Move count given to every neighbour discovered from this tile.
              step = m_searchStep[y, x] + 1;
              // Diagonals are tried first, then left, down, right and up. A diagonal is skipped
              // only when both straight tiles beside that corner are blocked.
              int step_left = x - 1;
              int step_right = x + 1;
              int step_up = y - 1;
              int step_down = y + 1;

              //1左斜下
              if ((step_left >= 0) && (step_down < m_mapRows) && (!isBlock(step_left, step_down)) && (!isObliqueBlock(x,y,MAP_WALK_DOWN_LEFT)) && (m_searchStep[step_down, step_left] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = step_left;
                  m_nextSearchPosY[m_head++] = step_down;
                  m_searchStep[step_down, step_left] = step;
                  // Reaching the end stops the whole search at once; breadth-first order reaches
                  // tiles in move-count order, so its step is already the minimum.
                  if (step_left == end_x && step_down == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }

              //2右斜下
              if ((step_right < m_mapCols) && step_down < m_mapRows && (!isBlock(step_right, step_down)) && (!isObliqueBlock(x, y, MAP_WALK_DOWN_RIGHT)) && (m_searchStep[step_down, step_right] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = step_right;
                  m_nextSearchPosY[m_head++] = step_down;
                  m_searchStep[step_down, step_right] = step;
                  if (step_right == end_x && step_down == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }

              //3右斜上
              if ((step_right < m_mapCols) && (step_up >= 0) && (!isBlock(step_right, step_up)) && (!isObliqueBlock(x, y, MAP_WALK_UP_RIGHT)) && (m_searchStep[step_up, step_right] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = step_right;
                  m_nextSearchPosY[m_head++] = step_up;
                  m_searchStep[step_up, step_right] = step;
                  if (step_right == end_x && step_up == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }

              //4左斜上
              if ((step_left >= 0) && (step_up >= 0) && (!isBlock(step_left, step_up)) && (!isObliqueBlock(x, y, MAP_WALK_UP_LEFT)) && (m_searchStep[step_up, step_left] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = step_left;
                  m_nextSearchPosY[m_head++] = step_up;
                  m_searchStep[step_up, step_left] = step;
                  if (step_left == end_x && step_up == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }

              //5左
              if ((step_left >= 0) && (!isBlock(step_left, y)) && (m_searchStep[y, step_left] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = step_left;
                  m_nextSearchPosY[m_head++] = y;
                  m_searchStep[y, step_left] = step;
                  if (step_left == end_x && y == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }

              //6下
              if ((step_down < m_mapRows) && (!isBlock(x, step_down)) && (m_searchStep[step_down, x] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = x;
                  m_nextSearchPosY[m_head++] = step_down;
                  m_searchStep[step_down, x] = step;
                  if (x == end_x && step_down == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }
              //7右
              if ((step_right < m_mapCols) && (!isBlock(step_right, y)) && (m_searchStep[y, step_right] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = step_right;
                  m_nextSearchPosY[m_head++] = y;
                  m_searchStep[y, step_right] = step;
                  if (step_right == end_x && y == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }
              //8上
              if ((step_up >= 0) && (!isBlock(x, step_up)) && (m_searchStep[step_up, x] == -1))
              {
                  if (m_head >= m_mapSize)
                  {
                      break;
                  }
                  m_nextSearchPosX[m_head] = x;
                  m_nextSearchPosY[m_head++] = step_up;
                  m_searchStep[step_up, x] = step;
                  if (x == end_x && step_up == end_y)
                  {
                      findPath(end_x, end_y, m_searchStep[end_y, end_x]);
                      break;
                  }
              }
          }
          return 1;
      }


      //斜角的邻接点是否有阻挡
      private bool isObliqueBlock(int x, int y, int dir)
      {
          // Reports a diagonal as blocked only when both straight tiles sharing that corner are
          // blocked, so a move past a single wall corner is allowed. For MAP_WALK_UP_RIGHT from
          // (5, 5) it tests (6, 5) and (5, 4); any other dir value gives false.
          int step_left = x - 1;
          int step_right = x + 1;
          int step_up = y - 1;
          int step_down = y + 1;
          switch (dir)
          {
              case MAP_WALK_UP_RIGHT:
                  return isBlock(step_right, y) && isBlock(x, step_up);
              case MAP_WALK_UP_LEFT:
                  return isBlock(step_left, y) && isBlock(x, step_up);
              case MAP_WALK_DOWN_RIGHT:
                  return isBlock(step_right, y) && isBlock(x, step_down);
              case MAP_WALK_DOWN_LEFT:
                  return isBlock(step_left, y) && isBlock(x, step_down);
              default:
                  break;
          }
          return false;
      }

      /// <summary>
      /// Walks back from the end tile. Each round lowers step by one and moves to the first
      /// neighbour whose m_searchStep equals it, trying left, up, right and down before the
      /// diagonals, so straight moves win ties. The end tile is never added, and the last point
      /// added is the start at step 0; for an end at step 3, the list holds the step 2, 1 and 0
      /// tiles in that order.
      /// </summary>
      private void findPath(int endX, int endY, int step)
      {
          int curX = endX;
          int curY = endY;
          while (step > 0)
          {
              step--;
              //减1即为邻接点
              int left =  curX - 1;
              int right =  curX + 1;
              int up =  curY - 1;
              int down = curY + 1;

              // A fresh point each round, because m_outPath holds these objects and getPathList
              // later edits their fields.
              point posPoint = new point();
              //1(左)
              if ((left >= 0) && (m_searchStep[curY, left] == step))
              {
                  curX = left;

                  posPoint.x = left;
                  posPoint.y = curY;
                  m_outPath.Add(posPoint);

                  continue;
              }
              //2(上)
              if ((up >= 0) && (m_searchStep[up, curX] == step))
              {
                  curY = up;

                  posPoint.x = curX;
                  posPoint.y = up;
                  m_outPath.Add(posPoint);              

                  continue;
              }
              //3(右)
              if ((right < m_mapCols) && (m_searchStep[curY, right] == step))
              {
                  curX = right;

                  posPoint.x = right;
                  posPoint.y = curY;
                  m_outPath.Add(posPoint);
                  continue;

              }
              //4(下)
              if ((down < m_mapRows) && (m_searchStep[down, curX] == step))
              {
                  curY = down;

                  posPoint.x = curX;
                  posPoint.y = down;
                  m_outPath.Add(posPoint);
                  continue;
              }
              //6(左下)
              if ((down >= 0) && (down < m_mapRows) && (left >= 0 && left < m_mapCols)
                  && (m_searchStep[down, left] == step) && (!isObliqueBlock(curX, curY, MAP_WALK_DOWN_LEFT)))
              {
                  curX = left;
                  curY = down;

                  posPoint.x = left;
                  posPoint.y = down;
                  m_outPath.Add(posPoint);

                  continue;
              }
              //5(左上)
              if ((up >= 0) && (up < m_mapRows) && (left >= 0 && left < m_mapCols)
                  && (m_searchStep[up, left] == step) && (!isObliqueBlock(curX, curY, MAP_WALK_UP_LEFT)))
              {
                  curX = left;
                  curY = up;

                  posPoint.x = left;
                  posPoint.y = up;
                  m_outPath.Add(posPoint);

                  continue;
              }
              //8(右上)
              if ((up >= 0) && (up < m_mapRows) && (right >= 0 && right < m_mapCols)
                  && (m_searchStep[up, right] == step) && (!isObliqueBlock(curX, curY, MAP_WALK_UP_RIGHT)))
              {
                  curX = right;
                  curY = up;

                  posPoint.x = right;
                  posPoint.y = up;
                  m_outPath.Add(posPoint);

                  continue;
              }
              //7(右下)
              if ((down >= 0) && (down < m_mapRows) && (right >= 0 && right < m_mapCols)
                  && (m_searchStep[down, right] == step) && (!isObliqueBlock(curX, curY, MAP_WALK_DOWN_RIGHT)))
              {
                  curX = right;
                  curY = down;

                  posPoint.x = right;
                  posPoint.y = down;
                  m_outPath.Add(posPoint);

                  continue;
              }
          }
      }

      /// <summary>
      ///返回搜路得到的点坐标
      /// </summary>
      /// <returns></returns>
      public List<point> getPathList()
      {
          // Reversing puts the start first, and removing it leaves only the tiles strictly between
          // start and end, so an end one move away yields an empty list. Each call edits m_outPath
          // in place, so a second call without a new search reverses and rescales the points
          // again.
          m_outPath.Reverse();
          if (m_outPath.Count > 0)
          {
              m_outPath.RemoveAt(0);
          }
          for (int i = 0; i < m_outPath.Count; i++)
          {
              // Tile to map pixels as x * m_tileW and m_mapHeight - y * m_tileH; with the default
              // sizes, tile (3, 10) becomes (72, 5904), with no offset to the tile centre.
              m_outPath[i].x = m_outPath[i].x * m_tileW;
              m_outPath[i].y = m_mapHeight - m_outPath[i].y * m_tileH;
          }
          return m_outPath;
      }

      //是否可通过
      public bool IsPosCanPass(Vector3 pos)
      {
          // Uses the same pixel-to-tile conversion as isBlock(point), and the int cast truncates
          // toward zero. Positions whose index falls outside m_crossData, or any position when
          // there is no tile data, count as passable.
          int x = (int)(pos.x / m_tileW);
          int y = (int)((m_mapHeight - pos.y) / m_tileH);
          if (isBlock(x, y))
          {
              return false;
          }
          return true;
      }
  }
}
