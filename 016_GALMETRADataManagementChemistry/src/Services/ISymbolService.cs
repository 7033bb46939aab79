/*
 * Declares the contract for symbols and named symbol groups: looking them up, listing those in
 * use, exposing them as DataTables, creating, renaming, deleting and applying groups, and saving
 * the active symbol.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface ISymbolService
    {
        /// <summary>
        /// Signals listeners that symbols changed; the contract does not fix which members raise
        /// it.
        /// </summary>
        event EventHandler SymbolsUpdated;

        Symbol GetDefaultSymbol();

        ActiveSymbol GetActiveSymbol();

        Symbol GetSymbol(int symbolId);

        List<Symbol> GetGroupSymbols(SymbolGroup symbolGroup);

        SymbolGroup GetGroup(int groupId);

        List<SymbolGroup> GetGroups();

        List<Symbol> GetSymbolsInUse();

        DataTable GetSymbolsInUseData();

        DataTable GetSymbolsByGroup(SymbolGroup symbolGroup);

        DataTable GetActiveGroupSymbols();

        void ApplySymbolGroup(SymbolGroup symbolGroup);

        /// <summary>
        /// One overload builds a group from a parameter and a list of string triples, the other
        /// from a symbol count.
        /// </summary>
        SymbolGroup CreateSymbolGroup(string groupName, IParameter parameter, IList<Tuple<string, string, string>> values);

        SymbolGroup CreateSymbolGroup(string groupName, int symbolCount);

        bool SymbolGroupNameAlreadyExists(string groupName);

        bool DeleteSymbolGroup(SymbolGroup symbolGroup);

        /// <summary>
        /// Success or failure comes back as a bool rather than through the contract's signature.
        /// </summary>
        bool UpdateSymbols(SymbolGroup symbolGroup, DataTable dataTable);

        bool UpdateSymbolGroupName(SymbolGroup symbolGroup, string newName);

        void SaveActiveSymbol(ActiveSymbol symbol);
    }
}
