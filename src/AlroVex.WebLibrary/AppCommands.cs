/*
 * Gives code a typed, static way to reach the ribbon commands held in the application's resource
 * dictionary, with one read-only property per command. Each getter looks its key up in
 * Application.Current.Resources on every call and casts the result, so nothing is cached and the
 * properties share no state beyond that dictionary. Read them only after the application object
 * exists and its resources are loaded, because before that Application.Current is null and any
 * getter throws NullReferenceException. Every key is the property name with the Cmd suffix
 * replaced by Command, a pattern to keep when adding one.
 */
using Microsoft.Windows.Controls.Ribbon;
using System.Windows;

namespace AlroVex.WebLibrary
{
    /// <summary>
    /// The class stores no fields, so two reads of the same property return the same object only as
    /// long as the resource entry under that key is not replaced.
    /// </summary>
    public static class AppCommands
    {
        // FILE Menu
        public static RibbonCommand SaveCmd
        {
            // Each read is a fresh dictionary lookup, so code that uses a command many times in a
            // row can keep the returned object in a local instead of reading the property again.
            get
            {
                // The indexer returns null for an absent key and casting null succeeds, so a
                // misspelt key shows up later as a null command rather than here, while an entry
                // of another type throws InvalidCastException at this cast.
                return (RibbonCommand)Application.Current.Resources["SaveCommand"];
            }
        }
        public static RibbonCommand ProjectPropertiesCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["ProjectPropertiesCommand"];
            }
        }


        // HELP Menu
        public static RibbonCommand HelpCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HelpCommand"];
            }
        }
        public static RibbonCommand AboutCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["AboutCommand"];
            }
        }
        public static RibbonCommand HomePageCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HomePageCommand"];
            }
        }
        // Print options
        public static RibbonCommand PrintCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["PrintCommand"];
            }
        }
        public static RibbonCommand PrintPropCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["PrintPropCommand"];
            }
        }
        public static RibbonCommand PrintPreviewCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["PrintPreviewCommand"];
            }
        }

        public static RibbonCommand ExitCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["ExitCommand"];
            }
        }

        // Home menu
        public static RibbonCommand StopTaskCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["StopTaskCommand"];
            }
        }
        public static RibbonCommand CopyToClipCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["CopyToClipCommand"];
            }
        }
        public static RibbonCommand TrashCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["TrashCommand"];
            }
        }

        // Testing Properties
        public static RibbonCommand TestSecurityCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["TestSecurityCommand"];
            }
        }

        // Web Library commands
        public static RibbonCommand HttpClientCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HttpClientCommand"];
            }
        }
        public static RibbonCommand HttpClientAddParameterCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HttpClientAddParameterCommand"];
            }
        }
        public static RibbonCommand HttpClientEditParameterCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HttpClientEditParameterCommand"];
            }
        }
        public static RibbonCommand HttpClientDelParameterCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HttpClientDelParameterCommand"];
            }
        }
        public static RibbonCommand HttpClientClearParameterCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HttpClientClearParameterCommand"];
            }
        }
        public static RibbonCommand HttpClientSendCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["HttpClientSendCommand"];
            }
        }
        public static RibbonCommand WebSiteAnalyzerClientSendCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["WebSiteAnalyzerClientSendCommand"];
            }
        }
        public static RibbonCommand WhoIsCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["WhoIsCommand"];
            }
        }
        public static RibbonCommand SendWhoIsCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["SendWhoIsCommand"];
            }
        }
        // SQL Stress commands
        public static RibbonCommand SqlQueryStressCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["SqlQueryStressCommand"];
            }
        }
        public static RibbonCommand RunSqlQueryStressCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["RunSqlQueryStressCommand"];
            }
        }
        public static RibbonCommand SqlQueryStressDbConnectCmd
        {
            get
            {
                return (RibbonCommand)Application.Current.Resources["SqlQueryStressDbConnectCommand"];
            }
        }
        public static RibbonCommand SqlQueryStressEditQueryCmd
        {
            get
            {
                // A new command needs an entry under its key in the application resources as well
                // as a property here, or its getter returns null.
                return (RibbonCommand)Application.Current.Resources["SqlQueryStressEditQueryCommand"];
            }
        }
    }
}
