namespace MyAstar
{
  /// <summary>
  /// 地图坐标点（格子列 x，行 y）；getPathList 直接改写列表里的点，所以是类。
  /// </summary>
  public class point
  {
      public int x;
      public int y;

      public point()
      {
      }

      public point(int x, int y)
      {
          this.x = x;
          this.y = y;
      }
  }

  /// <summary>
  /// 搜路的起点/终点
  /// </summary>
  class AStarNode
  {
      public point pt;
  }
}
