using System;
using Teldetec.COMMON;

/// <summary>The player's secret store: its item list, how often it may still be renewed and when.</summary>
public class CSecretStoreManager
{
    private USER_SECRET_STORE m_SecretStore = new USER_SECRET_STORE();

    public void SetSecretStoreData(USER_SECRET_STORE SecretStore)
    {
        if (SecretStore == null)
        {
            return;
        }
        for (int i = 0; i < m_SecretStore.STORE_ITEM_DATA.Length && i < SecretStore.STORE_ITEM_DATA.Length; ++i)
        {
            m_SecretStore.STORE_ITEM_DATA[i] = SecretStore.STORE_ITEM_DATA[i];
        }
        m_SecretStore.RenewalCount = SecretStore.RenewalCount;
        m_SecretStore.CntRenewalTimeTick = SecretStore.CntRenewalTimeTick;
        m_SecretStore.ItemListRenewalTime = SecretStore.ItemListRenewalTime;
    }

    public USER_SECRET_STORE GetSecretStoreData()
    {
        return m_SecretStore;
    }

    public USER_SECRET_STORE_ITEM GetSecretStoreDataByIndex(int i32Index)
    {
        if (i32Index < 0 || i32Index >= m_SecretStore.STORE_ITEM_DATA.Length)
        {
            return null;
        }
        return m_SecretStore.STORE_ITEM_DATA[i32Index];
    }

    /// <summary>The server renewed the count of renewals left and the time it renews it next.</summary>
    public void SetCountRenewalTime(int i32Count, long i64CountRenewalTimeTick)
    {
        m_SecretStore.RenewalCount = i32Count;
        m_SecretStore.CntRenewalTimeTick = i64CountRenewalTimeTick;
    }
}
