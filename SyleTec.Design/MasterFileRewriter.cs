using System;
using SyleTec.Runtime.Classes;
using SyleTec.Design;
using SyleTec.Runtime.Utils;
using System.Diagnostics;
using EnvDTE;
using VSLangProj80;

namespace SyleTec.Design {
	public class MasterFileRewriter {
		#region Fields
		/// <summary>
		/// Set by DoRewriteFile. Indent returns two VSTab units when this is true and one when it
		/// is false.
		/// </summary>
		bool							ownerHasNameSpace;
		RewriteInfo						info;
		/// <summary>
		/// Working copy of the document lines. Every helper reads and edits it in place, so they
		/// may only run after DoRewriteFile has filled it.
		/// </summary>
		StringCollection				lines;
		#endregion Fields

		#region Constructor(s)
		public MasterFileRewriter(RewriteInfo aInfo) {
			info			= aInfo;
		}
		#endregion Constructor(s)

		#region Public Methods
		public void RewriteFile() {
			DoRewriteFile();
		}

		public bool CanAddReferences() {
			// True only in Add mode and when the project id chosen by WriteType resolves to an
			// existing project.
			return (info.Options == RewriteOptions.Add && VisualStudio.ProjectExists(GetTargetProjectId()));
		}

		public virtual void HandleAssemblyReferences() {
			// The assert fires only in debug builds, so callers are expected to check
			// CanAddReferences first.
			Debug.Assert(CanAddReferences(), "Can not handle Assembly References.");
			VSProject activeProject = VisualStudio.GetActiveProject();
			VSProject targetProject = VisualStudio.GetVSProject(GetTargetProjectId());

			// Nothing is added when the target is the active project itself. Otherwise the target
			// gets a reference to the active project and the SyleTec assembly.
			if (activeProject.Id != targetProject.Id) {
				VisualStudio.AddAssemblyReference(targetProject, activeProject);
				VisualStudio.AddSyleTecAssemblyReference(targetProject);
			}
		}
		#endregion Public Methods

		#region Protected methods
		protected virtual void DoRewriteFile() {
			// wait for document to save.
			VisualStudio.SaveActiveDocument();

			// Get all lines of provider and look for
			// our generated-code region.
			lines = VisualStudio.TextFromActiveDocument;

			// Save the root text in document for comparison later in code.
			string oldCode = lines.Text;
			// Must be set before RewriteLines, because Indent reads it when region tags are
			// inserted.
			this.ownerHasNameSpace = HasNamespace();

			// Rewrite the lines
			RewriteLines();

			// Rewrite the document contents.
			VisualStudio.RewriteActiveDocument(oldCode, lines.Text);
		}

		protected virtual void RewriteLines() {
			// Usings are inserted before the region is searched for. This means the indices found
			// below already account for the added lines.
			if (Info.Options == RewriteOptions.Add) {
				AddUsingTags();
			}

			// find region within lines
			int startIndex		= FindProviderRegionStartIndex();
			if (startIndex != -1) {
				// provider region first found. Now find the end index and remove
				// all content.
				int endIndex = FindProviderRegionEndIndex(startIndex + 1);
				RemoveContentFromRegion(startIndex, endIndex);
			}
			if (Info.Options == RewriteOptions.Add) {
				bool noRegionExisted = (startIndex == -1);
				int alternateRegionStartIndex = startIndex;
				// With no region present, the start tag goes just after the class's opening brace
				// and is then located again.
				if (noRegionExisted) {
					// existence check concluded there are no previously generated
					// provider code available. We need to add those first.
					AddRegionTag();
					alternateRegionStartIndex = FindProviderRegionStartIndex();
				}
				// The line count before filling lets GetNewStartIndex shift past the added lines.
				// For example, with the start tag at 10 and the count going from 50 to 53, the
				// index becomes 13 and the end tag lands at 14.
				int oldLength = lines.Count;
				AddContentToRegion(alternateRegionStartIndex + 1);

				if (noRegionExisted) {
					alternateRegionStartIndex = GetNewStartIndex(oldLength, alternateRegionStartIndex);
					AddEndRegionTag(alternateRegionStartIndex);
				}
			}

			// If only blank lines separate the start tag from #endregion, the tags themselves are
			// removed.
			if (RegionIsEmpty(startIndex)) {
				RemoveRegionTags(startIndex);
			}
		}

		/// <summary>
		/// The base implementations of this hook and the two below do nothing. Subclasses override
		/// them to call AddUsing and edit Lines.
		/// </summary>
		protected virtual void AddUsingTags() {
		}

		protected virtual void RemoveContentFromRegion(int aStartIndex, int aEndIndex) {
		}

		protected virtual void AddContentToRegion(int aStartIndex) {
		}
		#endregion Protected methods

		#region Protected Properties

		/// <summary>
		/// Returns a Indent in the form of 4 whitespaces.
		/// </summary>
		protected string SingleIndent {
			get {
				return FrameworkConstants.VSTab;
			}
		}

		/// <summary>
		/// Returns a Indent in the form of 4 or 8 whitespaces.
		/// </summary>
		protected string Indent {
			get {
				// The extra level covers class members that sit one level deeper inside a
				// namespace block.
				if (ownerHasNameSpace)
					return FrameworkConstants.VSTab + FrameworkConstants.VSTab;
				else
					return FrameworkConstants.VSTab;

			}
		}

		#region AddUsing
		protected void AddUsing(string aNamespace) {
			const string USING		= "using ";
			// Inserts before the first line that does not start with "using ", so a leading using
			// block is extended. A blank line is added after it unless one already follows. For
			// example, ["using System;", "namespace A {"] becomes the old using, the new using,
			// "", then the namespace line.
			if (!UsingExists(aNamespace) && GetCurrentNameSpace() != aNamespace.Trim()) {
				for (int i = 0; i < lines.Count; i++) {
					if (lines[i].Trim().Length < USING.Length || lines[i].Trim().Substring(0, USING.Length) != USING) {
						lines.Insert(i, CreateUsingTag(aNamespace));
						if (lines.Count > i + 1 && lines[i + 1].Trim() != "")
							lines.Insert(i + 1, "");
						return;
					}
				}
			}
		}        
		#endregion AddUsing

		protected StringCollection Lines {
			get {
				return lines;
			}
		}

		protected RewriteInfo Info {
			get {
				return info;
			}
		}
		#endregion Protected Properties

		#region Private Methods
		private string GetTargetProjectId() {
			// DataProvider and ClientProvider read their ids from different sources. Any other
			// type yields an empty id.
			switch (Info.WriteType) {
				case RewriteType.DataProvider:
					LogHelper.WriteLog("Hmm, Lijkt op een foute Rewrite Type: DataProvider");
					return Info.DataProvider.ProjectId;

				case RewriteType.ClientProvider:
					LogHelper.WriteLog("CLIENT PROVIDER!!");
					return Info.Details.ProjectId;

				default:
					LogHelper.WriteLog("Hmm, Lijkt op een foute Rewrite Type");
					return "";
			}
		}

		private bool HasNamespace() {
			const string NAMESPACE		= "namespace ";
			foreach (string line in this.lines) {
				// A match needs a trimmed line that starts with "namespace " and is longer than
				// that prefix.
				if (line.Trim().Length > NAMESPACE.Length && line.Trim().Substring(0, NAMESPACE.Length) == NAMESPACE)
					return true;
			}
			return false;
		}

		private string GetCurrentNameSpace() {
			const string NAMESPACE		= "namespace ";
			foreach (string line in this.lines) {
				if (line.Trim().Length > NAMESPACE.Length && line.Trim().Substring(0, NAMESPACE.Length) == NAMESPACE)
					return line.Substring(NAMESPACE.Length, line.Length - NAMESPACE.Length).Trim();
			}
			return "";
		}

		private void AddEndRegionTag(int aStartIndex) {
			// The end tag goes one line below the last content line. A blank separator is inserted
			// after it when the next line is not empty.
			lines.Insert(aStartIndex + 1, Indent + FrameworkConstants.AutoGeneratedEndRegion);
			if (!string.IsNullOrEmpty(lines[aStartIndex + 2]))
				lines.Insert(aStartIndex + 2, "");
		}

		private int GetNewStartIndex(int aOldLength, int aOldStartIndex) {
			// Shifts the old index by the number of lines added since aOldLength was taken.
			return aOldStartIndex + (lines.Count - aOldLength);
		}

		private void AddRegionTag() {
			lines.Insert(FindAlternateRegionStartIndex(), Indent + FrameworkConstants.AutoGeneratedRegion);
		}

		#region FindProviderRegionStartIndex
		private int FindProviderRegionStartIndex() {
			// Returns -1 when no generated-region marker exists, which RewriteLines treats as "no
			// region".
			return lines.IndexOf(FrameworkConstants.AutoGeneratedRegion, false, true);
		}
		#endregion FindProviderRegionStartIndex

		#region FindProviderRegionEndIndex
		private int FindProviderRegionEndIndex(int aStartIndex) {
			int result = aStartIndex;

			while (result < lines.Count) {
				// A nested region means the generated block's end cannot be identified, so the
				// file is rejected.
				if (lines[result].Trim().IndexOf("#region") >= 0)
					throw new SyleTecException("An unhandled exceptio occured. Code file not well formatted.");

				if (lines[result].Trim().IndexOf("#endregion") >= 0)
					return result;

				result++;
			}

			throw new SyleTecException("An unhandled exceptio occured. Code file not well formatted.");
		}
		#endregion FindProviderRegionEndIndex

		#region FindAlternateRegionStartIndex
		private int FindAlternateRegionStartIndex() {
			const string CLASS		= " class ";
			const string NAMESPACE	= "{";
			for (int i = 0; i < lines.Count; i++) {
				// IndexOf must be greater than 0, so text has to precede " class " (as in "public
				// class Foo"). The result is the line after the next line that is exactly "{". For
				// example, "public class Foo" at 5 and "{" at 6 give 7.
				if (lines[i].Trim().IndexOf(CLASS) > 0) {
					for (int j = i; j < lines.Count; j++) {
						if (lines[j].Trim() == NAMESPACE)
							return j + 1;
					}
				}
			}
			return -1;
		}
		#endregion FindAlternateRegionStartIndex

		#region RegionIsEmpty
		private bool RegionIsEmpty(int aStartIndex) {
			int lineIndex = aStartIndex + 1;
			while (lineIndex < lines.Count) {
				// Reaching "#endregion" first means only blank lines were seen. Any other
				// non-blank line means there is content. Running off the end throws.
				if (lines[lineIndex].Trim() == "#endregion")
					return true;

				if (!string.IsNullOrEmpty(lines[lineIndex]) && string.Compare(lines[lineIndex].Trim(), "") != 0) {
					return false;
				}

				lineIndex++;
			}

			throw new SyleTecException("Code file not well formatted. (RegionIsEmpty)");
		}
		#endregion RegionIsEmpty

		#region RemoveRegionTags
		private void RemoveRegionTags(int aStartIndex) {
			int removalLength = aStartIndex;
			while (removalLength < lines.Count) {
				if (lines[removalLength].Trim() == "#endregion")
					break;
				removalLength++;
			}


			Debug.Assert((removalLength + 1 < lines.Count), "Code file not well formatted.(RemoveRegionTags)");
			if (string.Compare(lines[removalLength + 1].Trim(), "") == 0) {
				removalLength += 2;
			}
			else {
				removalLength += 1;
			}
			lines.RemoveRange(aStartIndex, removalLength - aStartIndex);
		}
		#endregion RemoveRegionTags
		#endregion Private Methods

		#region Private Class Utility Methods

		#region UsingExists
		protected bool UsingExists(string aNamespace) {
			const string USING = "using ";
			foreach (string line in Lines) {
				// Semicolons are stripped so that "using System;" compares as "System".
				string newLine = line.Replace(";", "");
				if (newLine.Trim().Length > USING.Length && newLine.Trim().Substring(0, USING.Length) == USING) {
					if (newLine.Trim().Substring(USING.Length, newLine.Trim().Length - USING.Length).Trim() == aNamespace)
						return true;
				}
			}
			return false;
		}        
		#endregion UsingExists

		#region CreateUsingTag
		private static string CreateUsingTag(string aNamespace) {
			return string.Format("using {0};", aNamespace);
		}
		#endregion CreateUsingTag
		#endregion Private Class Utility Methods
	}
}
