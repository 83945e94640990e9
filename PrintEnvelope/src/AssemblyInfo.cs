using System.Runtime.CompilerServices;

// Тесты проверяют внутренние классы печати конвертов
[assembly: InternalsVisibleTo("Tests")]
