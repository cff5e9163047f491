namespace Stores
{
    /// <summary>
    /// One pack of bucks sold in the store: its store product id, the text shown beside its buy
    /// button and the bucks it adds to the wallet.
    /// </summary>
    public class sProduct
    {
        public string m_szProductId;
        public string m_szDescription;
        public int m_Bucks;

        public sProduct(string szProductId, string szDescription, int bucks)
        {
            m_szProductId = szProductId;
            m_szDescription = szDescription;
            m_Bucks = bucks;
        }
    }
}
