/*
 * Sets up a designer session for one test. It creates a throwaway solution folder holding two
 * SDK-style projects, Shop and Model, and writes the CustomerData component source into Shop. It
 * then registers StandInDte over that folder and file as VisualStudio.VisualStudioInstance. Next
 * it opens a DesignSurface hosting a Form and sites a SqlConnection named shopConnection plus a
 * DataProvider named customerProvider bound to it. Tests then reach the provider's designer, its
 * verbs and the current file text through the properties. Dispose closes the surface and deletes
 * the whole folder, and the static Compile builds generated sources in memory against the SyleTec
 * assemblies.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using SyleTec.Design;
using SyleTec.Stubs.VisualStudio;

namespace SyleTec.Tests
{
    /// <summary>
    /// What Visual Studio gives the designers: a temporary solution with the projects Shop (whose CustomerData.cs is the
    /// active document) and Model, the Visual Studio stand-in over it, and a DesignSurface on which a SqlConnection and a
    /// DataProvider are placed as Visual Studio places them.
    /// </summary>
    public sealed class DesignSession : IDisposable
    {
        /// <summary>
        /// The component file's exact starting text. Tests compare the file with it to prove a
        /// generated region was fully removed. Its customerProvider field matches the site name
        /// given to the provider in the constructor.
        /// </summary>
        public const string ComponentCode =
            "using System;\r\nusing System.ComponentModel;\r\n\r\nnamespace Shop\r\n{\r\n    public class CustomerData : Component\r\n    {\r\n" +
            "        private SyleTec.DataProvider customerProvider;\r\n    }\r\n}\r\n";

        private readonly DesignSurface surface;

        public DesignSession(string aConnectionString)
        {
            // A GUID in N format (32 hex digits, no dashes) gives every session its own folder, so
            // sessions never share generated files.
            Folder = Path.Combine(Path.GetTempPath(), "syletec-solution-" + Guid.NewGuid().ToString("N"));
            foreach (string project in new[] { "Shop", "Model" })
            {
                Directory.CreateDirectory(Path.Combine(Folder, project));
                // A minimal SDK project per folder, enough for the projects to be listed and for
                // references to be written into them.
                File.WriteAllText(Path.Combine(Folder, project, project + ".csproj"),
                    "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <PropertyGroup>\n    <TargetFramework>net48</TargetFramework>\n  </PropertyGroup>\n</Project>\n");
            }
            CodeFile = Path.Combine(Folder, "Shop", "CustomerData.cs");
            File.WriteAllText(CodeFile, ComponentCode);
            // VisualStudio.VisualStudioInstance is static, so this is shared state: each new
            // session replaces the instance set by the previous one.
            VisualStudio.VisualStudioInstance = StandInDte.Create(Folder, CodeFile);

            surface = new DesignSurface(typeof(Form));
            Host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            Connection = new SqlConnection(aConnectionString);
            // Adding through the container sites the connection under the name shopConnection.
            Host.Container.Add(Connection, "shopConnection");
            // Site is read on the very next line, so this constructor must leave the provider
            // sited in the given container.
            Provider = new DataProvider(Host.Container);
            // Renamed so the site name matches the field declared in ComponentCode.
            Provider.Site.Name = "customerProvider";
            Provider.Connection = Connection;
        }

        public string Folder { get; private set; }
        public string CodeFile { get; private set; }
        public IDesignerHost Host { get; private set; }
        public SqlConnection Connection { get; private set; }
        public DataProvider Provider { get; private set; }

        public ComponentDesigner Designer
        {
            // Looked up on every access rather than cached, so it returns whatever designer the
            // host holds for the provider at that moment.
            get { return (ComponentDesigner)Host.GetDesigner(Provider); }
        }

        public string Code
        {
            // Read from disk on every access, so it shows edits the designers made since the last
            // read.
            get { return File.ReadAllText(CodeFile); }
        }

        public DesignerVerb Verb(string aText)
        {
            // Matches the verb text exactly and case-sensitively; First throws
            // InvalidOperationException when no verb has that text.
            return Designer.Verbs.Cast<DesignerVerb>().First(v => v.Text == aText);
        }

        /// <summary>Compiles the files (the component's code file and the generated classes) against SyleTec.</summary>
        public static CompilerResults Compile(params string[] aFiles)
        {
            // Compiler errors come back in CompilerResults.Errors rather than as exceptions, which
            // lets tests assert the list is empty.
            var options = new CompilerParameters { GenerateInMemory = true };
            foreach (string reference in new[] { "System.dll", "System.Data.dll", typeof(DataProvider).Assembly.Location,
                typeof(SyleTec.Runtime.Classes.MasterDataObject).Assembly.Location })
                options.ReferencedAssemblies.Add(reference);
            return new CSharpCodeProvider().CompileAssemblyFromFile(options, aFiles);
        }

        public void Dispose()
        {
            surface.Dispose();
            // Recursive, so generated class files and new folders such as Shop\Data go too.
            Directory.Delete(Folder, true);
        }
    }
}
