// Stand-in for Visual Studio (not the real host): the automation model SyleTec's designers drive, over a solution folder
// whose SDK-style projects (*.csproj) hold every file in their folders. It works on the files themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EnvDTE;
using EnvDTE80;
using VSLangProj;
using VSLangProj80;

namespace SyleTec.Stubs.VisualStudio
{
    public sealed class StandInDte
    {
        public const string FolderKind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";
        public const string FileKind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";

        private readonly string solutionFolder;

        public StandInDte(string aSolutionFolder, string aActiveDocument)
        {
            solutionFolder = Path.GetFullPath(aSolutionFolder);
            ActiveDocumentPath = aActiveDocument == null ? null : Path.GetFullPath(aActiveDocument);
        }

        /// <summary>Creates the DTE2 that the host hands to SyleTec.</summary>
        public static DTE2 Create(string aSolutionFolder, string aActiveDocument)
        {
            return AutomationProxy.Create<DTE2>(new StandInDte(aSolutionFolder, aActiveDocument));
        }

        public string ActiveDocumentPath { get; set; }

        public Solution get_Solution() { return AutomationProxy.Create<Solution>(this); }

        public Projects get_Projects() { return AutomationProxy.Create<Projects>(new ItemList<Project>(ProjectFiles().Select(f => ProjectModel.Create(this, f)))); }

        public Document get_ActiveDocument() { return ActiveDocumentPath == null ? null : AutomationProxy.Create<Document>(new DocumentModel(this, ActiveDocumentPath)); }

        public ItemOperations get_ItemOperations() { return AutomationProxy.Create<ItemOperations>(this); }

        /// <summary>
        /// Opens nothing and returns null; Visual Studio opens the file in an editor window and
        /// returns that window.
        /// </summary>
        public Window OpenFile(string aFileName, string aViewKind) { return null; }

        internal IEnumerable<string> ProjectFiles()
        {
            // Every .csproj below the folder, outside obj folders, counts as a project, in path
            // order; Visual Studio lists the projects the loaded solution names.
            return Directory.GetFiles(solutionFolder, "*.csproj", SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)).OrderBy(f => f);
        }

        internal string UniqueName(string aProjectFile)
        {
            return aProjectFile.Substring(solutionFolder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\');
        }
    }

    /// <summary>A collection of automation objects: Count, Item(1-based index) and foreach.</summary>
    public sealed class ItemList<T> : IEnumerable
    {
        private readonly List<T> items;

        public ItemList(IEnumerable<T> aItems) { items = aItems.ToList(); }

        public int get_Count() { return items.Count; }

        /// <summary>
        /// Takes only a 1-based number; Visual Studio's collections also take an item's name.
        /// </summary>
        public T Item(object aIndex) { return items[(int)aIndex - 1]; }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public sealed class ProjectModel
    {
        private readonly StandInDte dte;
        private readonly string file;

        internal ProjectModel(StandInDte aDte, string aFile)
        {
            dte = aDte;
            file = aFile;
        }

        public static Project Create(StandInDte aDte, string aFile) { return AutomationProxy.Create<Project>(new ProjectModel(aDte, aFile)); }

        public string get_Name() { return Path.GetFileNameWithoutExtension(file); }

        public string get_UniqueName() { return dte.UniqueName(file); }

        public string get_FileName() { return file; }

        public Properties get_Properties() { return AutomationProxy.Create<Properties>(this); }

        public Property Item(object aName)
        {
            // Only AssemblyName exists here; Visual Studio's project Properties hold many more.
            if (!string.Equals((string)aName, "AssemblyName", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("No property " + aName);
            XElement name = XDocument.Load(file).Descendants("AssemblyName").FirstOrDefault();
            return AutomationProxy.Create<Property>(new PropertyModel(name != null ? name.Value : get_Name()));
        }

        public ProjectItems get_ProjectItems() { return ItemsModel.Create(this, Path.GetDirectoryName(file)); }

        public object get_Object() { return AutomationProxy.Create<VSProject2>(this); }

        public References get_References()
        {
            XDocument project = XDocument.Load(file);
            var names = project.Descendants("Reference").Select(r => ((string)r.Attribute("Include")).Split(',')[0])
                .Concat(project.Descendants("ProjectReference").Select(r => Path.GetFileNameWithoutExtension(((string)r.Attribute("Include")).Replace('\\', '/'))));
            // A reference here answers only Name and Value, both its bare name; Path, Version and
            // the other Reference3 members throw NotImplementedException, unlike Visual Studio.
            return AutomationProxy.Create<References>(new ReferencesModel(this, names.Select(n => AutomationProxy.Create<Reference3>(new PropertyModel(n)))));
        }

        internal Project Self() { return Create(dte, file); }

        internal Reference AddReference(string aElement, string aInclude)
        {
            XDocument project = XDocument.Load(file, LoadOptions.PreserveWhitespace);
            if (project.Descendants(aElement).Any(e => string.Equals((string)e.Attribute("Include"), aInclude, StringComparison.OrdinalIgnoreCase)))
                return null;
            var group = new XElement("ItemGroup", new XElement(aElement, new XAttribute("Include", aInclude)));
            project.Root.Add(group);
            File.WriteAllText(file, project.ToString(SaveOptions.DisableFormatting));
            // Returns null even when a reference was added, where Visual Studio returns the new
            // Reference.
            return null;
        }

        internal string RelativePath(string aFile)
        {
            Uri from = new Uri(Path.GetDirectoryName(file) + Path.DirectorySeparatorChar);
            return Uri.UnescapeDataString(from.MakeRelativeUri(new Uri(aFile)).ToString()).Replace('/', '\\');
        }
    }

    /// <summary>A named value: a project's property or a reference.</summary>
    public sealed class PropertyModel
    {
        private readonly string name;

        public PropertyModel(string aValue) { name = aValue; }

        public object get_Value() { return name; }

        public string get_Name() { return name; }
    }

    public sealed class ReferencesModel : IEnumerable
    {
        private readonly ProjectModel project;
        private readonly List<Reference3> references;

        public ReferencesModel(ProjectModel aProject, IEnumerable<Reference3> aReferences)
        {
            project = aProject;
            references = aReferences.ToList();
        }

        public IEnumerator GetEnumerator() { return references.GetEnumerator(); }

        public Reference Add(string aName) { return project.AddReference("Reference", aName); }

        public Reference AddProject(Project aProject) { return project.AddReference("ProjectReference", project.RelativePath(aProject.FileName)); }
    }

    /// <summary>The items of a project folder: its sub folders and files (bin and obj left out).</summary>
    public sealed class ItemsModel
    {
        private readonly ProjectModel project;
        private readonly string folder;

        private ItemsModel(ProjectModel aProject, string aFolder)
        {
            project = aProject;
            folder = aFolder;
        }

        public static ProjectItems Create(ProjectModel aProject, string aFolder) { return AutomationProxy.Create<ProjectItems>(new ItemsModel(aProject, aFolder)); }

        private ItemList<ProjectItem> List()
        {
            var paths = Directory.GetDirectories(folder).Where(d => !new[] { "bin", "obj" }.Contains(Path.GetFileName(d)) && !Path.GetFileName(d).StartsWith("."))
                .Concat(Directory.GetFiles(folder).Where(f => !f.EndsWith(".csproj")));
            return new ItemList<ProjectItem>(paths.OrderBy(p => p).Select(p => ItemModel.Create(project, p)));
        }

        public int get_Count() { return List().get_Count(); }

        public ProjectItem Item(object aIndex) { return List().Item(aIndex); }

        public IEnumerator GetEnumerator() { return List().GetEnumerator(); }

        public ProjectItem AddFolder(string aName, string aKind)
        {
            string path = Path.Combine(folder, aName);
            Directory.CreateDirectory(path);
            return ItemModel.Create(project, path);
        }

        public ProjectItem AddFromFile(string aFileName)
        {
            // Writes nothing to the project or its folder; Visual Studio adds the file to the
            // project.
            return ItemModel.Create(project, Path.GetFullPath(aFileName));
        }
    }

    public sealed class ItemModel
    {
        private readonly ProjectModel project;
        private readonly string path;

        private ItemModel(ProjectModel aProject, string aPath)
        {
            project = aProject;
            path = aPath;
        }

        public static ProjectItem Create(ProjectModel aProject, string aPath) { return AutomationProxy.Create<ProjectItem>(new ItemModel(aProject, aPath)); }

        public string get_Name() { return Path.GetFileName(path); }

        public string get_Kind() { return Directory.Exists(path) ? StandInDte.FolderKind : StandInDte.FileKind; }

        public ProjectItems get_ProjectItems() { return ItemsModel.Create(project, path); }

        public Project get_ContainingProject() { return project.Self(); }

        public void Delete()
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            else
                File.Delete(path);
        }
    }

    public sealed class DocumentModel
    {
        private readonly StandInDte dte;
        private readonly string file;

        public DocumentModel(StandInDte aDte, string aFile)
        {
            dte = aDte;
            file = aFile;
        }

        public string get_FullName() { return file; }

        public string get_Name() { return Path.GetFileName(file); }

        public string get_Path() { return Path.GetDirectoryName(file) + Path.DirectorySeparatorChar; }

        public string get_Type() { return "Text"; }

        /// <summary>
        /// Saves nothing and always reports success, where Visual Studio writes the document, to
        /// aFileName when one is given.
        /// </summary>
        public vsSaveStatus Save(string aFileName) { return vsSaveStatus.vsSaveSucceeded; }

        public ProjectItem get_ProjectItem()
        {
            foreach (string projectFile in dte.ProjectFiles())
                if (file.StartsWith(Path.GetDirectoryName(projectFile) + Path.DirectorySeparatorChar))
                    return ItemModel.Create(new ProjectModel(dte, projectFile), file);
            throw new InvalidOperationException(file + " is in no project");
        }

        /// <summary>Replaces the text in the document's file, line endings as the file has them.</summary>
        public bool ReplaceText(string aFindText, string aReplaceText, int aFlags)
        {
            // aFlags is ignored; Visual Studio reads it as vsFindOptions, such as case matching or
            // regular expressions.
            string content = File.ReadAllText(file);
            string newLine = content.Contains("\r\n") ? "\r\n" : "\n";
            string find = aFindText.Replace("\r\n", "\n").Replace("\n", newLine);
            int index = content.IndexOf(find, StringComparison.Ordinal);
            if (index < 0)
                return false;
            File.WriteAllText(file, content.Substring(0, index) + aReplaceText.Replace("\r\n", "\n").Replace("\n", newLine) + content.Substring(index + find.Length));
            return true;
        }
    }
}
