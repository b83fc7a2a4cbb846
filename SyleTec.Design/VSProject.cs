/*
 * Plain holder for a Visual Studio project's Id, name, project file name and assembly name, with
 * VSProjectCollection as a list of them. ProjectPath derives the folder that holds the project
 * file.
 */
using System.IO;
using System.Windows.Forms;
using System.ComponentModel.Design;
using EnvDTE;
using EnvDTE80;
using Microsoft.CSharp;

namespace SyleTec.Design
{
    public class VSProject
    {
        /// <summary>
        /// Unlike the other fields, id starts as null when the parameterless constructor is used.
        /// </summary>
        private string id;
        private string name = "";
        private string fileName = "";
        private string assemblyName = "";

        public VSProject()
        { }

        public VSProject(string aID, string aName, string aFileName, string aAssemblyName)
        {
            id = aID;
            name = aName;
            fileName = aFileName;
            assemblyName = aAssemblyName;
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string AssemblyName
        {
            get { return assemblyName; }
            set { assemblyName = value; }
        }

        /// <summary>
        /// Returns the directory part of fileName; for example, C:\Work\App\App.csproj gives
        /// C:\Work\App. A null fileName gives "".
        /// </summary>
        public string ProjectPath
        {
            get
            {
                if (fileName != null)
                    return Path.GetDirectoryName(fileName);
                else
                    return "";
            }
        }
    }

    /// <summary>
    /// A generic list of VSProject that adds no members of its own.
    /// </summary>
    public class VSProjectCollection : System.Collections.Generic.List<VSProject>
    {
        public VSProjectCollection()
        { }
    }
}
