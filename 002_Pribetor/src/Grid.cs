/*
 * Builds a 12-by-14 grid of empty RectTransform cells under this object and answers layout
 * questions from them. Cells are square and stored column by column, so cell (x, y) sits at index
 * x * height + y. The edge properties and GetYPosition read back positions of particular cells, so
 * Initialize must run before any of them or gridArray is still null.
 */
using UnityEngine;
using UnityEngine.UI;


public class Grid : MonoBehaviour 
{
        private RectTransform[] gridArray;
        private GameObject gridObj;

        private int width = 12;
        private int height = 14;

        // 下二段は隠す
        public const int SKIP_ROW = 2;


        public string gridBgPath = "PuzzleGame/Images/Grid/grid";
        public RectTransform gridBgRect;


        public int Width { get { return width; } private set { } }
        public int Height { get { return height; } private set { } }

        public void Initialize()
        {
                CreateGrid();
                SetGridBgRectTransform();
        }


        /// <summary>
        /// The cell side is the smaller of the floored column and row fits, so the grid stays
        /// square and fits both ways. Example: a 600x800 parent gives 600/12 = 50 and floor(800/14)
        /// = 57, so cells are 50 wide. Cell centres start half a cell in from the parent rect's
        /// minimum corner.
        /// </summary>
        private void CreateGrid()
        {
                RectTransform parentRect = GetComponent<RectTransform>();

                float sizeDeltaX = Mathf.Floor(parentRect.rect.width / width);
                float sizeDeltaY = Mathf.Floor(parentRect.rect.height / height);
                float sizeDelta = (sizeDeltaX <= sizeDeltaY) ? sizeDeltaX : sizeDeltaY;

                Vector2 sizeDeltaVector = new Vector2(sizeDelta, sizeDelta);
                Vector3 basePos = new Vector3(parentRect.rect.x + sizeDelta/2, parentRect.rect.y + sizeDelta/2, 0);
        
                gridArray = new RectTransform[width*height];

                for(int i=0; i<width; i++)
                {
                        for(int j=0; j<height; j++)
                        {
                                // x is the outer loop, so one column of 14 cells is laid out
                                // before the next; GetGrid uses the same formula.
                                int arrayIndex = i * height + j;
                                gridObj = new GameObject("Grid" + arrayIndex);
                                gridObj.transform.SetParent(gameObject.transform);
                                gridObj.transform.localScale = new Vector3(1,1,1);
                                RectTransform rect = gridObj.AddComponent<RectTransform>();
                                rect.sizeDelta = sizeDeltaVector;
                                // y grows with j, so row 0 is at the parent's minimum y. Example
                                // with 50-unit cells: cell (3,5) has its centre at rect.x + 25 +
                                // 150 and rect.y + 25 + 250.
                                rect.anchoredPosition3D = new Vector3((basePos.x + sizeDelta * i), basePos.y + sizeDelta * j);
                                gridArray[i * height + j] = rect;
                        }
                }        
        }


        /// <summary>
        /// There is no bounds check; x must be 0 to 11 and y 0 to 13, or the array index throws.
        /// </summary>
        public RectTransform GetGrid(int x, int y)
        {
                return gridArray[x * height + y];
        }


        /// <summary>
        /// Every cell has the same size, so any cell's height gives the side length.
        /// </summary>
        public float unitSize
        {
                get
                {
                        var grid = this.GetGrid(0, SKIP_ROW);
                        return grid.sizeDelta.y;
                }
        }

        /// <summary>
        /// Centre y of cell (0, SKIP_ROW) minus half a cell, so it is that cell's minimum-y edge.
        /// </summary>
        public float topPos
        {
                get
                {
                        var grid = this.GetGrid(0, SKIP_ROW);
                        var pos = grid.anchoredPosition3D.y;
                        pos -= (grid.sizeDelta.y * 1.0f/2);
                        return pos;
                }
        }

        /// <summary>
        /// Minimum-y edge of the last cell, at column width-1 and row height-1.
        /// </summary>
        public float bottomPos
        {
                get
                {
                        var grid = this.GetGrid(width-1, height-1);
                        var pos = grid.anchoredPosition3D.y;
                        pos -= (grid.sizeDelta.y * 1.0f/2);
                        return pos;
                }
        }


        /// <summary>
        /// Left edge of column 0 and right edge of the last column, each taken as the centre plus
        /// or minus half a cell width.
        /// </summary>
        public float leftPos
        {
                get
                {
                        var grid = this.GetGrid(0, 0);
                        var pos = grid.anchoredPosition3D.x;
                        pos -= (grid.sizeDelta.x * 1.0f/2);
                        return pos;
                }
        }

        public float rightPos
        {
                get
                {
                        var grid = this.GetGrid(width-1, 0);
                        var pos = grid.anchoredPosition3D.x;
                        pos += (grid.sizeDelta.x * 1.0f/2);
                        return pos;
                }
        }

        private void SetGridBgRectTransform()
        {
                var gridBgImage = gridBgRect.gameObject.GetComponent<Image>();         
        }


        /// <summary>指定したX座標空間の高さ(Y座標)を返す</summary>
        public float GetYPosition(int x, int y)
        {
                RectTransform rt = GetGrid(x, y);
                return rt.anchoredPosition3D.y;
        }
}
