/*
 * Holds the criteria of an asset search: search text with three matching options, wanted asset
 * types and file statuses, a directory and special filters.
 */
using System;
using System.Collections.Generic;

namespace GarleRen
{
    public class AssetsFilter : ICloneable
    {
        public Boolean SearchUseFileExtension { get; set; }
        public Boolean SearchUseLetterCase { get; set; }
        public Boolean SearchUsePath { get; set; }
        public String Search { get; set; }        

        public List<AssetType> Types { get; set; }
        public List<FileStatus> Statuses { get; set; }

        public String DirPath { get; set; }

        public List<ExplorerSpecialFilter> SpecialFilters { get; set; }

        public AssetsFilter()
        {
            Clear();
        }

        /// <summary>
        /// The copy gets new lists holding the same elements, so adding or removing on one filter
        /// does not affect the other; the three search options start false instead of being copied
        /// from the source.
        /// </summary>
        public AssetsFilter(AssetsFilter clone)
        {
            SearchUsePath = false;
            SearchUseLetterCase = false;
            SearchUseFileExtension = false;
            Search = clone.Search;
            DirPath = clone.DirPath;
            Types = clone.Types.ConvertAll(o => o);
            Statuses = clone.Statuses.ConvertAll(o => o);
            SpecialFilters = clone.SpecialFilters.ConvertAll(o => o);
        }

        /// <summary>
        /// Resets the text, directory and lists but leaves the three search options as they are.
        /// </summary>
        public void Clear()
        {
	        SpecialFilters = new List<ExplorerSpecialFilter>();
	        Search = "";
            Types = new List<AssetType>();
            Statuses = new List<FileStatus>();
            DirPath = "";
        }        

        public virtual object Clone()
        {
            return new AssetsFilter(this);
        }
    }
}
