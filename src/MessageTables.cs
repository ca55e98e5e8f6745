/*
 * Two static Hashtables shared across the assembly, declared without initial values.
 */
using System.Collections;

internal class MessageTables
{
	internal static Hashtable CustomMessageTable;
	internal static Hashtable TransactionMessageTable;
}
