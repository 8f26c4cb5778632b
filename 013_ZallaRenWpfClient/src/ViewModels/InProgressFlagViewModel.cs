using System;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// An <see cref="InProgressFlag"/> that a view can bind to: IsClaimed raises its change
	/// notification when a claim is taken and when it is given back.
	/// </summary>
	public sealed class InProgressFlagViewModel : ViewModelBase
	{
		private readonly InProgressFlag m_flag = new InProgressFlag();

		public bool IsClaimed => m_flag.IsClaimed;

		public IDisposable Claim()
		{
			return Track(m_flag.Claim());
		}

		/// <summary>
		/// Returns null, and claims nothing, while another claim is held.
		/// </summary>
		public IDisposable? TryClaim()
		{
			var token = m_flag.TryClaim();
			return token == null ? null : Track(token);
		}

		private IDisposable Track(IDisposable token)
		{
			OnPropertyChanged(nameof(IsClaimed));
			return new Token(this, token);
		}

		private sealed class Token : IDisposable
		{
			private readonly InProgressFlagViewModel m_owner;
			private IDisposable? m_token;

			public Token(InProgressFlagViewModel owner, IDisposable token)
			{
				m_owner = owner;
				m_token = token;
			}

			public void Dispose()
			{
				if (m_token == null)
					return;
				m_token.Dispose();
				m_token = null;
				m_owner.OnPropertyChanged(nameof(IsClaimed));
			}
		}
	}
}
