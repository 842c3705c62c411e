/*
 * Declares an empty interface with no members.
 */
namespace EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data
{
    public interface IUnitOfWork
    {
    }
}
