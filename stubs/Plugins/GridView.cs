// Replaces the Optimized ScrollView Adapter plug-in's grid (frame8...GridView): one cell from the prefab per item.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    [Serializable]
    public class GridParams
    {
        public RectTransform cellPrefab;
        public RectTransform content;
        public ScrollRect scrollRect;

        protected virtual void InitNonSerializedData()
        {
        }

        internal void Init()
        {
            InitNonSerializedData();
        }
    }

    public class CellViewsHolder
    {
        public RectTransform root;
        public RectTransform views;
        public int itemIndex;

        public virtual void CollectViews()
        {
            views = GetViews();
        }

        protected virtual RectTransform GetViews()
        {
            return root;
        }
    }

    public abstract class GridAdapter<TParams, TCellVH>
        where TParams : GridParams
        where TCellVH : CellViewsHolder, new()
    {
        private TParams parameters;
        private readonly List<TCellVH> cells = new List<TCellVH>();

        public void Init(TParams parameters)
        {
            this.parameters = parameters;
            parameters.Init();
        }

        /// <summary>
        /// Keeps one cell under content per item: new cells come from cellPrefab and collect their views once, cells
        /// past the count are destroyed, then every cell is updated for its item.
        /// </summary>
        public void ChangeItemCountTo(int itemCount)
        {
            while (cells.Count < itemCount)
            {
                var cell = UnityEngine.Object.Instantiate(parameters.cellPrefab.gameObject, parameters.content);
                cell.SetActive(true);
                var viewsHolder = new TCellVH();
                viewsHolder.root = cell.transform as RectTransform;
                viewsHolder.itemIndex = cells.Count;
                viewsHolder.CollectViews();
                cells.Add(viewsHolder);
            }
            while (cells.Count > itemCount)
            {
                UnityEngine.Object.Destroy(cells[cells.Count - 1].root.gameObject);
                cells.RemoveAt(cells.Count - 1);
            }
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].itemIndex = i;
                UpdateCellViewsHolder(cells[i]);
            }
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);

        public void Dispose()
        {
            cells.Clear();
        }
    }
}
