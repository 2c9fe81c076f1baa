/*
 * Shows the wallet's "Hard" currency quantity through the base class's label refresh.
 */
using GameLibrary.Core.Utils;
using DRATAVIO.ECDS2017.SaveGame.Data;

namespace DRATAVIO.ECDS2017.UI.Utils
{
	public class HardCurrencyDisplay : WalletDataDisplay
	{
		protected override uint GetData2Display()
		{
			return m_theWallet.GetQuantityOfCurrency("Hard");
		}
	}
}
