namespace Core.Tools.Threading;

public enum ThreadKind
{
    /// <summary>
    /// Главный поток, место, где создается и работает контейнер
    /// </summary>
    Main,

    /// <summary>
    /// UI поток
    /// </summary>
    UI,

    /// <summary>
    /// Любой другой тред, который любой сущностью или сервисам не определен для использования в качестве Main, UI и т.д.
    /// То есть, потоки пула (Thread Pool или любые из своего кода).
    /// Все те, для кого не определены дополнительные капабилити.
    /// </summary>
    NotImportant
}
