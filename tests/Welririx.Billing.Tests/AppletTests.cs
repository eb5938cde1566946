/*
 * Base class for the applet tests: it reloads the seed records, starts applets by type name, and
 * hands back grid states, page messages and localized strings for assertions. The record store is
 * loaded through a static call, so all tests share it, and the assembly attribute below stops them
 * from running at the same time. A test opens an applet with Open, or shows a child applet with
 * Show. It then sets control values, calls a handler by name through Run, and reads the results
 * back through Grid, Messages and Text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
    /// <summary>Drives applets as the page does, on the seed data, loaded anew for each test.</summary>
    public abstract class AppletTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the seed file in the output folder's
        /// App_Data is reloaded before each one, and records changed by one test are back to their
        /// seed values in the next.
        /// </summary>
        protected AppletTests()
        {
            RecordStore.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Billing.xml"));
        }

        /// <summary>Starts the applet as Default.aspx does, then loads its page with these grids.</summary>
        protected static T Open<T>(object p_objArg, params string[] p_strGrids) where T : VisualApplet
        {
            T l_objApplet = (T)ServerApplication.NewComponent(typeof(T).FullName, null);
            // A null argument starts the applet with an empty argument array, as when the query
            // string has no arg; anything else is passed as the single element.
            Assert.True(l_objApplet.Start(p_objArg == null ? new object[0] : new[] { p_objArg }).IsSuccess);
            return Show(l_objApplet, p_strGrids);
        }

        protected static T Show<T>(T p_objApplet, params string[] p_strGrids) where T : VisualApplet
        {
            foreach (string l_strGrid in p_strGrids)
            {
                // Each named grid gets an empty state under its control ID before Load runs, so
                // Load finds a value there rather than none.
                p_objApplet.SetControlValue(l_strGrid, new GridState());
            }
            Assert.True(p_objApplet.Load().IsSuccess);
            return p_objApplet;
        }

        /// <summary>A grid state holding rows of the named columns, the first row selected.</summary>
        protected static GridState Selected(string[] p_strColumns, params object[] p_objValues)
        {
            DataTable l_tblRows = new DataTable();
            // Every column is typed object, so the stored values keep their types: Selected(m_KEY,
            // 4) holds the int 4, not the string "4".
            Array.ForEach(p_strColumns, c => l_tblRows.Columns.Add(c, typeof(object)));
            // The values fill the columns by position into one row; more values than columns makes
            // DataTable throw.
            l_tblRows.Rows.Add(p_objValues);
            GridState l_objState = new GridState();
            l_objState.AddData(l_tblRows);
            // The selection is added after AddData because AddData calls Refresh(false), which
            // replaces SelectedRows with an empty list.
            l_objState.SelectedRows.Add(l_objState.Rows[0]);
            return l_objState;
        }

        protected static GridState Grid(VisualApplet p_objApplet, string p_strGrid)
        {
            return (GridState)p_objApplet.GetControlValue(p_strGrid);
        }

        protected static string[] Messages(VisualApplet p_objApplet)
        {
            // One entry per page command, in order; a command that sets no Text, such as
            // CmdSetControlValue, gives null.
            return p_objApplet.Page.Commands.Select(c => c.Text).ToArray();
        }

        protected static Result Run(VisualApplet p_objApplet, string p_strMethod, params object[] p_objArgs)
        {
            // The method name is also passed as the second argument; a test that needs another
            // value there, such as a grid cell ID, calls the applet's Run directly.
            return p_objApplet.Run(p_strMethod, p_strMethod, p_objArgs);
        }

        protected static string Text(VisualApplet p_objApplet, string p_strID)
        {
            // Loads the applet's localized text for the ID, so message assertions compare with the
            // same string the applet shows.
            return ServerApplication.Strings.LoadLocalString(p_strID, p_objApplet);
        }
    }
}
