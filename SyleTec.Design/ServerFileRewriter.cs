/*
 * A line-based rewriter, built on MasterFileRewriter, that inserts or clears a generated web
 * method inside a region of a server source file. AddContentToRegion inserts a RemoteAction method
 * that passes the request bytes to SyleTec.ServerProvider.HandleRequest and returns its result.
 * RemoveContentFromRegion deletes the lines strictly between the region's start and end indexes.
 * HandleAssemblyReferences is overridden to do nothing.
 */
using System;
using System.Collections.Generic;
using SyleTec.Runtime.Classes;
using System.Web.Services;
using SyleTec.Runtime.Utils;

namespace SyleTec.Design {
    public class ServerFileRewriter : MasterFileRewriter{

        public ServerFileRewriter(RewriteInfo aInfo):base(aInfo) {
        }
        protected override void RemoveContentFromRegion(int aStartIndex, int aEndIndex) {
            base.RemoveContentFromRegion(aStartIndex, aEndIndex);
            Lines.RemoveRange(aStartIndex + 1, aEndIndex - aStartIndex - 1);
        }

        protected override void AddContentToRegion(int aStartIndex) {
            base.AddContentToRegion(aStartIndex);
            CreateServerProviderWebMethod(aStartIndex);
        }

        protected override void AddUsingTags() {
            base.AddUsingTags();
        }

        public override void HandleAssemblyReferences() {
        }

        private void CreateServerProviderWebMethod(int aStartIndex) {
            LogHelper.WriteLog("Nou before create WebMethod");
            // If the line at aStartIndex is not blank, a blank one is inserted there, so the
            // method placed at aStartIndex + 1 follows a blank line.
            if (Lines[aStartIndex].Trim()!="")
                Lines.Insert(aStartIndex, "");

            int lStartIndex = aStartIndex + 1;
            StringCollection lWebMethod = new StringCollection();
            lWebMethod.Add(String.Format("{0}[{1}]", Indent, typeof(WebMethodAttribute).FullName));
            lWebMethod.Add(String.Format("{0}public byte[] RemoteAction(byte[] aRemoteRequest)", Indent));
            // Doubled braces in the format strings produce literal { and }, and the extra
            // SingleIndent nests the return statement one level inside them.
            lWebMethod.Add(String.Format("{0}{{", Indent));
            lWebMethod.Add(String.Format("{0}{1}return {2}.HandleRequest(aRemoteRequest);", Indent, SingleIndent, "SyleTec.ServerProvider"));
            lWebMethod.Add(String.Format("{0}}}", Indent));

            Lines.InsertRange(lStartIndex, lWebMethod);

            // Appends a blank line after the five inserted lines unless a blank line already
            // follows.
            if (Lines[lStartIndex + lWebMethod.Count].Trim() != "")
                Lines.Insert(lStartIndex + lWebMethod.Count, "");
            
            LogHelper.WriteLog("After Write WebMethod");
        }
    }
}
