/*
 * Immutable key for a set of Azure Active Directory client credentials, compared by value.
 * Equality checks all five strings ordinally and without regard to case, the secret included. The
 * hash code is computed once in the constructor from the other four only.
 */
using alroZa.Core;

using System;

namespace alroZa.RestClient.AzureActiveDirectory
{
	internal class AzureActiveDirectoryClientInfo
	{
		private readonly int _hashCode;

		public AzureActiveDirectoryClientInfo(string azureActiveDirectoryHost, string azureActiveDirectoryDomain, string targetApplicationId, string clientApplicationId, string clientApplicationSecret)
		{
			AzureActiveDirectoryHost = azureActiveDirectoryHost;
			AzureActiveDirectoryDomain = azureActiveDirectoryDomain;
			TargetApplicationId = targetApplicationId;
			ClientApplicationId = clientApplicationId;
			ClientApplicationSecret = clientApplicationSecret;

			// Because the secret is left out, entries that differ only by secret share a hash and
			// are then told apart by Equals. The sum can be fixed at construction because every
			// property is get-only.
			_hashCode = AzureActiveDirectoryHost.GetHashCodeOrdinal() + AzureActiveDirectoryDomain.GetHashCodeOrdinal() + TargetApplicationId.GetHashCodeOrdinal() + ClientApplicationId.GetHashCodeOrdinal();
		}

		public string AzureActiveDirectoryHost { get; }
		public string AzureActiveDirectoryDomain { get; }

		public string TargetApplicationId { get; }
		public string ClientApplicationId { get; }
		public string ClientApplicationSecret { get; }

		public override bool Equals(object obj)
		{
			AzureActiveDirectoryClientInfo other = obj as AzureActiveDirectoryClientInfo;
			// The as-cast turns null or a value of any other type into false.
			return other != null && Equals(other);
		}

		public bool Equals(AzureActiveDirectoryClientInfo other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Host values "Login" and "login" compare equal here, because every comparison ignores
			// case.
			return string.Equals(AzureActiveDirectoryHost, other.AzureActiveDirectoryHost, StringComparison.OrdinalIgnoreCase) &&
				   string.Equals(AzureActiveDirectoryDomain, other.AzureActiveDirectoryDomain, StringComparison.OrdinalIgnoreCase) &&
				   string.Equals(TargetApplicationId, other.TargetApplicationId, StringComparison.OrdinalIgnoreCase) &&
				   string.Equals(ClientApplicationId, other.ClientApplicationId, StringComparison.OrdinalIgnoreCase) &&
				   string.Equals(ClientApplicationSecret, other.ClientApplicationSecret, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return _hashCode;
		}
	}
}
