/*
 * Serializable dictionary that maps each TypeChampion title to its Champion.
 */
using System;
using System.Collections.Generic;

namespace Tool.Championship
{
    [Serializable]
    public class DictionaryChampion : Dictionary<TypeChampion, Champion>
    {
        public DictionaryChampion() { }
    }
}
