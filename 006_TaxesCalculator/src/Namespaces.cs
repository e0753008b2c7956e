// Namespaces that files of this project import and that hold no type.
namespace TaxesCalculator.InfraStructure.Interfaces { }
