using AlertNursesContract;
using AlertNursesSetup.Setting;

namespace MainNamespace.DrarerexClient
{
    /// <summary>
    /// Клиент системы вызова медсестёр с настройками модуля
    /// </summary>
    public interface IAlertNurses : IAlertNursesClient
    {
        ModuleSetting Settings { get; set; }
    }
}
