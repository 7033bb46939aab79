/*
 * Declares symbol handling: default and active symbols, symbol groups and their symbols as lists
 * or DataTables, creating, renaming, updating and deleting groups, applying a group or missing
 * symbols, saving the active symbol, and the Query behind a group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ISymbolService
    {
        event EventHandler SymbolsUpdated;

        Symbol GetDefaultSymbol();
        ActiveSymbol GetActiveSymbol();
        Symbol GetSymbol(int symbolId);
        SymbolGroup GetGroup(int groupId);
        List<SymbolGroup> GetGroups();
        List<Symbol> GetGroupSymbols(SymbolGroup symbolGroup);
        List<Symbol> GetSymbolsInUse();

        DataTable GetSymbolsInUseData();
        DataTable GetSymbolsByGroup(SymbolGroup symbolGroup);
        DataTable GetActiveGroupSymbols();
        DataTable GetNewSymbols(DataTable newData);

        /// <summary>
        /// The assignDefault flag is the only input; the call returns nothing.
        /// </summary>
        void ApplyMissingSymbols(bool assignDefault);

        void ApplySymbolGroup(SymbolGroup symbolGroup);

        SymbolGroup GetActiveSymbolGroup();

        /// <summary>
        /// One overload builds a group from an IParameter and a list of three-string tuples, the
        /// other from a name and a symbol count.
        /// </summary>
        SymbolGroup CreateSymbolGroup(string groupName, IParameter parameter, IList<Tuple<string, string, string>> values);
        SymbolGroup CreateSymbolGroup(string groupName, int symbolCount);

        bool SymbolGroupNameAlreadyExists(string groupName);

        bool DeleteSymbolGroup(SymbolGroup symbolGroup);

        /// <summary>
        /// Symbol edits arrive as a DataTable; success is reported as bool.
        /// </summary>
        bool UpdateSymbols(SymbolGroup symbolGroup, DataTable dataTable);

        bool UpdateSymbolGroupName(SymbolGroup symbolGroup, string newName);

        void SaveActiveSymbol(ActiveSymbol symbol);

        /// <summary>
        /// Returns a Query object, not executed data.
        /// </summary>
        Query GetSymbolQuery(SymbolGroup symbolGroup);
    }
}
