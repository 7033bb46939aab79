using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.Tests
{
    /// <summary>
    /// The process-wide state that the shell and its modules set: the product, the CoreServices and
    /// BaseServices services (and the handlers modules attach to them), the shell window and its
    /// menus, the loader's root work item, the registered module tabs, query builder extensions and grid display mappings, the domain model's data
    /// access, the project extension and the log file. A test that loads modules or sets any of it creates this first, which saves the
    /// state and starts the test on a fresh one with the given product, and disposes it last, which
    /// closes the shell window the test made and puts the saved state back: test order then does not
    /// matter.
    /// </summary>
    internal sealed class ShellState : IDisposable
    {
        private const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Fields reset to a fresh value for the test.</summary>
        private static readonly FieldInfo[] s_reset = new[]
            {
                typeof(Product), typeof(CoreServices), typeof(BaseServices), typeof(ShellForm), typeof(ShellService),
                typeof(DependentModuleLoaderService), typeof(ModuleIdentity), typeof(ModuleServices), typeof(QueryBuilderExtensionProvider), typeof(GALMETRA.DataManagement.Core.WinForms.UltraGridFormatter), typeof(ChemicalServices), typeof(QuerySource),
                // The domain model's data access takes the product's demo template when it is made.
                typeof(GALMETRA.DataManagement.DomainModel.DataAccessService).Assembly.GetType("GALMETRA.DataManagement.DomainModel.DataAccess", true)
            }
            .SelectMany(t => t.GetFields(AnyStatic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();

        /// <summary>Fields kept as they are for the test and put back after it.</summary>
        private static readonly FieldInfo[] s_kept =
        {
            typeof(Logger).GetField("m_logFileFolder", AnyStatic),
            typeof(Logger).GetField("m_logFileName", AnyStatic),
            typeof(FilesAndFolders).GetField("ProjectExtension", AnyStatic),
            typeof(FilesAndFolders).GetField("ProjectFilter", AnyStatic)
        };

        private readonly Dictionary<FieldInfo, object> m_saved;

        public ShellState(IProduct product)
        {
            m_saved = s_reset.Concat(s_kept).ToDictionary(f => f, f => f.GetValue(null));
            foreach (FieldInfo field in s_reset)
            {
                // The module registry is a dictionary the code never creates again; the rest start null.
                field.SetValue(null, field.FieldType.IsValueType || field.FieldType.IsGenericType ? Activator.CreateInstance(field.FieldType) : null);
            }
            Product.SetProduct(product);
        }

        public void Dispose()
        {
            var shell = (ShellForm)typeof(ShellForm).GetField("m_instance", AnyStatic).GetValue(null);
            if (shell != null && shell != m_saved[typeof(ShellForm).GetField("m_instance", AnyStatic)])
            {
                shell.Dispose();
            }
            foreach (KeyValuePair<FieldInfo, object> saved in m_saved)
            {
                saved.Key.SetValue(null, saved.Value);
            }
        }
    }
}
