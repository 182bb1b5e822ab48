/*
 * Business rules for RSS catalogs linked into a tree through ParentID: checks input before calling
 * RssCatalogDAL for reads, adds, edits and deletes, and answers ancestry questions by walking the
 * full catalog list in memory. Non-positive IDs and missing names return null or false without
 * touching the data layer.
 */
using System;
using System.Collections.Generic;
using RssReaderModel;
using RssReaderDAL;

namespace RssReaderBLL
{
    public class RssCatalogBLL
    {
        /// <summary>
        /// 获取全部RSS分类
        /// </summary>
        public IList<RssCatalogMoudel> Get()
        {
            return RssCatalogDAL.Get();
        }

        /// <summary>
        /// 根据传入的ID获取RSS分类 ID小于等于0则返回NULL
        /// </summary>
        /// <param name="id">要获取的分类节点ID</param>
        /// <returns>IList</returns>
        public IList<RssCatalogMoudel> Get(int id)
        {
            if (id <= 0)
            {
                return null;
            }
            return RssCatalogDAL.Get(id);
        }

        /// <summary>
        /// 根据传入的ID获取RSS分类
        /// </summary>
        /// <param name="id">要获取的分类节点ID</param>
        /// <returns>找不到返回NULL</returns>
        public RssCatalogMoudel GetOne(int id)
        {
            if (id <= 0)
            {
                return null;
            }
            // Reuses the list lookup and takes its first element; a null or empty result means no
            // catalog with that ID.
            IList<RssCatalogMoudel> list = RssCatalogDAL.Get(id);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 添加新的RSS分类
        /// </summary>
        /// <param name="catalo">RssCatalogMoudel 分类对象</param>
        /// <returns>true false</returns>
        public bool Add(RssCatalogMoudel catalo)
        {
            // Only the name is checked here before the catalog is passed on.
            if (catalo == null || String.IsNullOrEmpty(catalo.CatalogName))
            {
                return false;
            }
            return RssCatalogDAL.Add(catalo);
        }

        /// <summary>
        /// 修改RSS分类
        /// </summary>
        /// <param name="catalo">RssCatalogMoudel 分类对象 包含要修改目标的ID</param>
        /// <returns>true false</returns>
        public bool Edit(RssCatalogMoudel catalo)
        {
            if (catalo == null || String.IsNullOrEmpty(catalo.CatalogName))
            {
                return false;
            }
            return RssCatalogDAL.Edit(catalo);
        }

        /// <summary>
        /// 根据ID删除RSS类别
        /// </summary>
        /// <param name="IDList">要删除的ID集合</param>
        /// <returns>true false</returns>
        public bool Delete(IList<int> IDList)
        {
            // Unlike the article overload, the IDs are passed through as given, zeros included.
            if (IDList.Count == 0)
            {
                return false;
            }
            return RssCatalogDAL.Delete(IDList);
        }

        /// <summary>
        /// 根据ID删除RSS类别
        /// </summary>
        /// <param name="ids">要删除的ID集合 用","分割 格式如: 12,15,29,0,2</param>
        /// <returns>true false</returns>
        public bool Delete(string ids)
        {
            if (String.IsNullOrEmpty(ids))
            {
                return false;
            }
            IList<int> list = new List<int>();
            // Non-numeric pieces such as an empty segment are dropped, but a 0 like the one in the
            // documented example is kept and sent to the data layer.
            foreach (string str in ids.Split(','))
            {
                int i = 0;
                if (Int32.TryParse(str, out i))
                {
                    list.Add(i);
                }
            }
            return RssCatalogDAL.Delete(list);
        }

        /// <summary>
        /// 根据ID删除单个RSS类别
        /// </summary>
        /// <param name="id">要删除的ID</param>
        /// <returns>true false</returns>
        public bool Delete(int id)
        {
            if (id <= 0)
            {
                return false;
            }
            return RssCatalogDAL.Delete(id);
        }
        
        /// <summary>
        /// 判断一个节点是不是另外一个节点的孩子
        /// </summary>
        public bool IsSonNode(int fatherID, int sonID)
        {
            if (sonID <= 0 || fatherID <= 0)
            {
                return false;
            }
            // Every catalog is loaded once and all descendants of fatherID are found in memory
            // instead of by a query per level.
            IList<RssCatalogMoudel> fullList = Get();
            IList<int> list = new List<int>();
            // Full passes repeat until one adds nothing; each pass takes every remaining catalog
            // whose parent is fatherID or an already found descendant. Each productive pass
            // removes at least one item, so the loop ends.
            bool needSearch = true;
            while (needSearch)
            {
                needSearch = false;//先假定本次搜索后集合不改变 减少无意义循环次数
                for (int i = fullList.Count-1; i >= 0; i--)
                {
                    // Example: catalogs 2 (parent 1) and 3 (parent 2) stored in that order,
                    // fatherID 1. The backwards pass meets 3 before 2 is known, so pass one adds
                    // only 2, pass two adds 3, and pass three adds nothing and stops.
                    if (fullList[i].ParentID == fatherID || list.Contains(fullList[i].ParentID))
                    {
                        list.Add(fullList[i].ID);
                        fullList.RemoveAt(i);
                        needSearch = true;//如果加入了集合，表示本次元素的加入可能会影响其他元素 需要再次搜索
                    }
                }
            }
            // A descendant at any depth counts, not just a direct child.
            if (list.Contains(sonID))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
