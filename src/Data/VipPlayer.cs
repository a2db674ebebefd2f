/*
 * Keeps a user's payments as a list of timestamped transaction logs, each with its own IsProcessed
 * flag. Pay appends a new entry, and the two getters split the list by that flag into new lists.
 * ProcessAllTransactionLogs flags every entry, and GetTotalYuanLi sums all values whatever their
 * flag.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
   [System.Serializable]
   public class VipPlayer
   {
      [Savable]
      public string UserName;
      [Savable]
      public bool IsProcessed;
      [Savable]
      public List<VipTransactionLog> TransactionLogs;

      public VipPlayer()
          : this(string.Empty)
      {
      }

      public VipPlayer(string userName)
      {
         UserName = userName;
         TransactionLogs = new List<VipTransactionLog>();
      }

      public void Pay(int value)
      {
         // The entry is stamped with local time as DateTime ticks.
         var log = new VipTransactionLog(value, System.DateTime.Now.Ticks);
         TransactionLogs.Add(log);
      }

      public List<VipTransactionLog> GetProcessedTransactionLogs()
      {
         // Returns a new list, so adding to or removing from it leaves TransactionLogs unchanged,
         // though the entries are the same objects.
         var transactionLogs = new List<VipTransactionLog>();
         foreach (var transactionLog in TransactionLogs)
         {
            if (transactionLog.IsProcessed)
            {
               transactionLogs.Add(transactionLog);
            }
         }
         return transactionLogs;
      }

      public List<VipTransactionLog> GetUnprocessedTransactionLogs()
      {
         var transactionLogs = new List<VipTransactionLog>();
         foreach (var transactionLog in TransactionLogs)
         {
            if (!transactionLog.IsProcessed)
            {
               transactionLogs.Add(transactionLog);
            }
         }
         return transactionLogs;
      }

      public void ProcessAllTransactionLogs()
      {
         foreach (var transactionLog in TransactionLogs)
         {
            if (!transactionLog.IsProcessed)
            {
               transactionLog.IsProcessed = true;
            }
         }
      }

      public double GetTotalYuanLi()
      {
         var yuanLi = 0.0;
         foreach (var transactionLog in TransactionLogs)
         {
            // Processed and unprocessed entries both count toward the total.
            yuanLi += transactionLog.Value;
         }
         return yuanLi;
      }
   }
}
