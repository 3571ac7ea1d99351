/*
 * Keeps a scroll list's cells in step with a data list. Assigning CellData reuses the cells
 * already in CurrentCells in order, makes more from cellObject under the ScrollRect content when
 * the data is longer, and destroys the surplus when it is shorter, filling each cell through
 * UpdateContent. SetCellDataNotCreate refills the cells without adding or removing any.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CommonWorkFlow
{
    /// <summary>
    /// 滚动列表控制器基类（挂在带 ScrollRect 的节点上）
    /// Setting CellData makes one cell per item from cellObject under the ScrollRect's content and fills it
    /// (BaseCell&lt;T&gt;.UpdateContent); SetCellDataNotCreate refills the cells already made.
    /// The cells are named after cellObject and their index: ItemCell0, ItemCell1...
    /// </summary>
    public class BaseController<T> : MonoBehaviour
    {
        /// <summary>
        /// 单元格预制体
        /// </summary>
        public GameObject cellObject;

        /// <summary>
        /// 当前的单元格（按数据顺序）
        /// </summary>
        public LinkedList<BaseCell<T>> CurrentCells = new LinkedList<BaseCell<T>>();

        /// <summary>
        /// Parent of every cell. It stays null until InitContent runs, which Awake, CellData and
        /// ReductionContentRectTransform each call first.
        /// </summary>
        protected RectTransform _mContent;
        private IList<T> _mCellData;

        /// <summary>
        /// 数据：设置时创建（或复用）单元格并刷新
        /// </summary>
        public IList<T> CellData
        {
            get { return _mCellData; }
            set
            {
                _mCellData = value;
                CreateCells(value);
            }
        }

        protected virtual void Awake()
        {
            InitContent();
        }

        protected virtual void Start()
        {
        }

        /// <summary>
        /// 列表回到顶部
        /// </summary>
        public virtual void ReductionContentRectTransform()
        {
            InitContent();
            _mContent.anchoredPosition = new Vector2(_mContent.anchoredPosition.x, 0f);
        }

        /// <summary>
        /// 只刷新已有的单元格，不创建新的
        /// </summary>
        public void SetCellDataNotCreate(IList<T> data)
        {
            _mCellData = data;
            if (data == null) return;
            int i = 0;
            foreach (BaseCell<T> cell in CurrentCells)
            {
                // Only min(cells, items) cells are filled: with 5 cells and 3 items, the last 2
                // cells keep their old content. Null data stores null and leaves every cell
                // untouched.
                if (i >= data.Count) break;
                if (cell != null) cell.UpdateContent(data[i]);
                i++;
            }
        }

        private void CreateCells(IList<T> data)
        {
            InitContent();
            // Null data counts as empty, so every existing cell is destroyed below.
            int count = data == null ? 0 : data.Count;
            LinkedListNode<BaseCell<T>> node = CurrentCells.First;
            for (int i = 0; i < count; i++)
            {
                BaseCell<T> cell;
                if (node != null)
                {
                    cell = node.Value;
                    node = node.Next;
                }
                else
                {
                    // Here i equals the cell's position in CurrentCells, because new cells are
                    // only appended once all existing ones are used. With 3 cells and 5 items,
                    // cells 3 and 4 are made.
                    cell = CreateCell(i);
                    // A null cell (no prefab or no component) is still stored, so later items keep
                    // their positions.
                    CurrentCells.AddLast(cell);
                }
                if (cell != null) cell.UpdateContent(data[i]);
            }

            // more cells than items: the rest go
            while (node != null)
            {
                LinkedListNode<BaseCell<T>> next = node.Next;
                // Destroy takes effect after the current frame, but the node is removed now, so
                // CurrentCells already matches the data.
                if (node.Value != null) Object.Destroy(node.Value.gameObject);
                CurrentCells.Remove(node);
                node = next;
            }
        }

        private BaseCell<T> CreateCell(int index)
        {
            if (cellObject == null)
            {
                Debug.LogError(GetType().Name + ": no cellObject");
                return null;
            }
            GameObject go = Object.Instantiate(cellObject, _mContent);
            go.name = cellObject.name + index;
            BaseCell<T> cell = go.GetComponent<BaseCell<T>>();
            if (cell == null) Debug.LogError(GetType().Name + ": " + cellObject.name + " has no " + typeof(BaseCell<T>).Name);
            return cell;
        }

        /// <summary>
        /// 找到 ScrollRect 的 content
        /// </summary>
        private void InitContent()
        {
            if (_mContent != null) return;
            // Requires a ScrollRect on this object.
            _mContent = GetComponent<ScrollRect>().content;
        }
    }
}
