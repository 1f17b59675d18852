#region Imports

using System.ComponentModel.Design;

#endregion

namespace NeoTabControlLibrary.Design
{
    /// <summary>
    /// A method to handle a transaction item that makes up part of a larger
    /// transaction.
    /// </summary>
    public delegate object TransactionMethod(IDesignerHost host, object parameter);
}
