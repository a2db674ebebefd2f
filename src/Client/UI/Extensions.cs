/*
 * Linear search that returns the first item whose Id matches, or null when none does or the
 * sequence is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using DorraTec.Data;
using DorraTec.Client.Network;

namespace DorraTec.Client.UI
{
  public static class Extensions
  {
    public static BaseItem GetItemById(this IEnumerable<BaseItem> baseItems, int id)
    {
      foreach (var item in baseItems)
      {
        if (item.Id == id) return item;
      }
      return null;
    }
  }
}
