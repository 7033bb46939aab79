/*
 * Derives from DataService without adding members; CoreServices creates one as its default query
 * executer.
 */
using System.Data.OleDb;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    class DataService2 : DataService
    {

    }
}
