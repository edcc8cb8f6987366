// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleType: the bind types of System.Data.OracleClient (only used to decide how a value is sent).
namespace System.Data.OracleClient
{
	public enum OracleType
	{
		Char = 3,
		VarChar = 22
	}
}
