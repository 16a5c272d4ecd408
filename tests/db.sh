#!/usr/bin/env bash
# Starts the local MariaDB of the tests on loopback (when it is not already answering) and creates
# the test database and user. The tests create their own tables and rows. Skipped when
# STUDIO_TEST_DB names another database.
set -uo pipefail
[ -n "${STUDIO_TEST_DB:-}" ] && exit 0
command -v mysqld_safe >/dev/null || { echo "mariadb-server is not installed" >&2; exit 1; }
if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mysqld_safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
    for _ in $(seq 1 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
    mysqladmin ping >/dev/null 2>&1 || { echo "MariaDB did not start" >&2; exit 1; }
fi
mysql -uroot -e "CREATE DATABASE IF NOT EXISTS studio_test;
    CREATE USER IF NOT EXISTS 'studio'@'127.0.0.1' IDENTIFIED BY 'studio';
    CREATE USER IF NOT EXISTS 'studio'@'localhost' IDENTIFIED BY 'studio';
    GRANT ALL ON studio_test.* TO 'studio'@'127.0.0.1';
    GRANT ALL ON studio_test.* TO 'studio'@'localhost';"
