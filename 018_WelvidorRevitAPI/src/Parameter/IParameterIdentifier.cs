/*
 * Exposes a read-only identifier string, which IParameter inherits as its base contract.
 */
namespace Welvidor.RevitAPI.Parameter {
    public interface IParameterIdentifier {
        string IdentifierString { get; }
    }
}
