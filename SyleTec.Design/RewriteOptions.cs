/*
 * Enumerations naming rewrite actions and the kinds of provider file involved.
 */
namespace SyleTec.Design {
    public enum RewriteOptions { None, Add, Delete}

    public enum RewriteType { None, DataProvider, ClientProvider, ServerProvider }

}
