/// <summary>
/// Holds only a table name, taken from SqliteCommands.TABLE_BUYCOIN_RECEIPT.
/// </summary>
public class PaymentTransactionForBuyCoin {
	public const string tableName = SqliteCommands.TABLE_BUYCOIN_RECEIPT;
}
