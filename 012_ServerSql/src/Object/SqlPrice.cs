/*
 * Serializable price row: an amount of Cyans, a payment type and prices in euros and US dollars.
 */
using System;

namespace Server.Sql.Object
{
 [Serializable]
 public class SqlPrice : SqlObject
 {
  //--------------------------
  public uint Cyans;
  public uint TypePayment;
  public float EuroPrice;
  public float USD_Price;
  //--------------------------
 }
}
